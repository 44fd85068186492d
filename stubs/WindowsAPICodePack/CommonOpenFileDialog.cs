// 代替品: Windows API Code Pack のフォルダ選択ダイアログの代わり。
// Code Pack は NuGet から入手できないため、MainWindow が呼ぶ分だけを
// Windows Forms の FolderBrowserDialog で実装している。本物のパッケージへは参照の差し替えだけで戻せる。
using System.Windows.Forms;

namespace Microsoft.WindowsAPICodePack.Dialogs
{
    /// <summary>
    /// ダイアログの結果
    /// </summary>
    public enum CommonFileDialogResult
    {
        Ok,
        Cancel
    }

    /// <summary>
    /// フォルダ選択ダイアログ
    /// </summary>
    public class CommonOpenFileDialog
    {
        public string Title { get; set; }
        public bool IsFolderPicker { get; set; }
        public string DefaultDirectory { get; set; }
        public string InitialDirectory { get; set; }
        public string FileName { get; set; }

        /// <summary>
        /// InitialDirectory から始めてフォルダを選ばせ、OK なら FileName にそのフォルダを入れる。
        /// </summary>
        public CommonFileDialogResult ShowDialog()
        {
            using (FolderBrowserDialog dlg = new FolderBrowserDialog())
            {
                dlg.Description = Title;
                dlg.SelectedPath = InitialDirectory;
                if (dlg.ShowDialog() != DialogResult.OK) return CommonFileDialogResult.Cancel;

                FileName = dlg.SelectedPath;
                return CommonFileDialogResult.Ok;
            }
        }
    }
}
