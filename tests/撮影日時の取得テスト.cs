/*
 * Tests the parts of 撮影日時の取得 that need no WPF: turning colon-separated date strings into DateTime
 * or null, and listing a folder's files without entering subfolders.
 */
using System;
using System.IO;
using Xunit;

namespace 写真の年月日分類
{
    /// <summary>
    /// 撮影日時の取得のうち WPF を使わない部分のテスト
    /// </summary>
    public class 撮影日時の取得テスト
    {
        private readonly 撮影日時の取得 撮影日時の取得オブジェクト = new 撮影日時の取得();

        [Fact]
        public void 日時に変換は日付の文字列を日時にし日付のないものはnullにする()
        {
            Assert.Equal(new DateTime(2019, 7, 4, 15, 30, 12), 撮影日時の取得オブジェクト.日時に変換("2019:07:04 15:30:12"));
            // 年が0の日付やEXIF情報なしは未分類に回る
            Assert.Null(撮影日時の取得オブジェクト.日時に変換("0000:00:00 00:00:00"));
            Assert.Null(撮影日時の取得オブジェクト.日時に変換("EXIF情報なし"));
            // 空白だけや短すぎる日付も例外にせず未分類に回す
            Assert.Null(撮影日時の取得オブジェクト.日時に変換("    :  :     :  :  "));
            Assert.Null(撮影日時の取得オブジェクト.日時に変換("2019:07"));
        }

        [Fact]
        public void フォルダのファイルの一覧の取得はサブフォルダの中を含まない()
        {
            // A random folder under the temp path keeps separate test runs apart.
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(Path.Combine(folder, "sub"));
            try
            {
                string file = Path.Combine(folder, "a.jpg");
                File.WriteAllText(file, "");
                File.WriteAllText(Path.Combine(folder, "sub", "b.jpg"), "");

                // b.jpg in sub must not appear in the result.
                Assert.Equal(new[] { file }, 撮影日時の取得オブジェクト.フォルダのファイルの一覧の取得(folder));
            }
            finally
            {
                // The recursive delete also runs when the assertion fails.
                Directory.Delete(folder, true);
            }
        }
    }
}
