/*
 * Finds a date for each file. For .jpg and .jpeg files it reads the EXIF tag in 撮影日時のタグ through
 * WPF metadata queries and parses the text at fixed offsets. For other files, or when the tag
 * can't be read, it falls back to the earlier of the file's creation and last-write days.
 * EXIF情報の取得 reports "no date" with the text EXIF情報なし, which 撮影年月日の取得 and 日時に変換 both test for, so
 * the three methods must keep that text identical.
 */
using System;
using System.Windows.Media.Imaging;
using System.Windows;
using System.IO;

namespace 写真の年月日分類
{
    public  class 撮影日時の取得
    {



        /// <summary>
        /// Non-recursive: returns full paths of the files directly in folderPath only.
        /// </summary>
        public string[] フォルダのファイルの一覧の取得(string folderPath)
        {
            return System.IO.Directory.GetFiles(folderPath);
        }

        /// <summary>
        /// The fallback drops the time of day and keeps the earlier day. For example, created
        /// 2020-05-10 and modified 2019-01-02 gives 2019-01-02. A readable EXIF text goes through
        /// 日時に変換, which can still return null.
        /// </summary>
        public DateTime? 撮影年月日の取得(string apath)
        {
            string str撮影時間 = EXIF情報の取得(apath);

            if (str撮影時間 == "EXIF情報なし" || str撮影時間 == "System.String[]")
            {
                DateTime f作成日時 = System.IO.File.GetCreationTime(apath).Date;
                DateTime f更新日時 = System.IO.File.GetLastWriteTime(apath).Date;

                // Only a strictly earlier write date wins; equal days return the creation date,
                // which is the same day.
                if (f更新日時.CompareTo(f作成日時) == -1)
                {
                    return f更新日時;
                }
                else
                {
                    return f作成日時;
                }

            }
            else
            {
                return 日時に変換(str撮影時間);
            }
        }
        /// <summary>
        /// Returns the raw EXIF date text, or "EXIF情報なし" for non-JPEG files, images with no
        /// metadata, unsupported or corrupt images and missing files.
        /// </summary>
        public string EXIF情報の取得(string apath)
        {


            string ret;

            //Exif情報の取得対象ファイルパス
            Uri uri = new Uri(apath, System.UriKind.Absolute);

            string ext = Path.GetExtension(apath).ToLower();
            if (ext != ".jpg" && ext != ".jpeg")
            {
                return "EXIF情報なし";
            }


            try
            {
                // Unsupported, corrupt or missing images throw here and are mapped to EXIF情報なし by
                // the catch blocks below.
                BitmapFrame frame = BitmapFrame.Create(uri);
                BitmapMetadata bm = frame.Metadata as BitmapMetadata;

                int 撮影日時のタグ = 0x9003;
                // The tag is formatted in decimal, so 0x9003 gives the query
                // /app1/ifd/exif/{uint=36867}.
                string 撮影日時のクエリ = String.Format("/app1/ifd/exif/{{uint={0}}}", 撮影日時のタグ);


                bool 撮影日時あり;

                try
                {
                    // Metadata is null when the image has none of the BitmapMetadata kind.
                    // ContainsQuery then throws NullReferenceException, which is treated as no
                    // EXIF.
                    撮影日時あり = bm.ContainsQuery(撮影日時のクエリ);
                }
                catch (System.NullReferenceException)
                {
                    ret = "EXIF情報なし";
                    return ret;
                }

                if (!撮影日時あり)
                {
                    ret = "EXIF情報なし";
                }
                else
                {
                    object val = bm.GetQuery(撮影日時のクエリ);
                    if (val != null)
                    {
                        ret = val.ToString();
                        // Some values come back as string arrays, whose ToString is only the type
                        // name, so the first element is taken instead.
                        if (ret == "System.String[]")
                        {
                            ret = ((string[])val)[0];
                        }
                    }
                    else ret = "EXIF情報なし";
                }

            }
            catch (System.NotSupportedException)
            {
                ret = "EXIF情報なし";
            }
            catch (System.IO.FileFormatException)
            {
                ret = "EXIF情報なし";
            }
            catch (System.IO.FileNotFoundException)
            {
                Console.WriteLine("ファイルが見つかりません");
                ret = "EXIF情報なし";
            }



            return ret;

        }
        public DateTime? 日時に変換(string str撮影時間)
        {
            DateTime? ret日付;

            // Only these sentinel texts map straight to null; any other text is parsed by
            // position.
            if (str撮影時間 == "EXIF情報なし" || str撮影時間 == "アンサポートファイル")
            {
                ret日付 = null;
            }
            else
            {
                // The text is read at fixed offsets, as in "2019:07:04 15:30:12", which gives
                // 2019-07-04 15:30:12. Text that can't be read so, such as blank or short text,
                // yields null like a zero year.
                try
                {
                    int year = int.Parse(str撮影時間.Substring(0, 4));
                    int month = int.Parse(str撮影時間.Substring(5, 2));
                    int day = int.Parse(str撮影時間.Substring(8, 2));
                    int hour = int.Parse(str撮影時間.Substring(11, 2));
                    int minute = int.Parse(str撮影時間.Substring(14, 2));
                    int second = int.Parse(str撮影時間.Substring(17, 2));
                    int millisecond = 0;
                    // Year 0 can't be held in a DateTime, so a text such as "0000:00:00 00:00:00"
                    // gives null. An out-of-range month or day throws ArgumentOutOfRangeException,
                    // which is caught below.
                    if (year != 0)
                    {
                        ret日付 = new DateTime(year, month, day, hour, minute, second, millisecond);
                    }
                    else ret日付 = null;
                }
                catch (Exception ex) when (ex is FormatException || ex is ArgumentOutOfRangeException)
                {
                    ret日付 = null;
                }
            }
            return ret日付;

        }
    }

}
