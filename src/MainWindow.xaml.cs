/*
 * Copies the files of a chosen source folder into year and month subfolders of a chosen
 * destination, sorted by the date that 撮影日時の取得 reports for each file. The two folder fields start
 * at the user's Pictures and Desktop folders, and the two folder-button handlers replace them.
 * Execute_Click reads both fields, gets the file list and each file's date from 撮影日時の取得, creates
 * the target folder, copies the file and advances the progress bar. DoEvents runs after each file
 * so the window repaints while the loop stays on the UI thread.
 */
using Microsoft.WindowsAPICodePack.Dialogs;
using System;
using System.IO;
using System.Media;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;

namespace 写真の年月日分類
{
    /// <summary>
    /// MainWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class MainWindow : Window
    {
        private readonly string appName = "写真の年月日分類";
        /// <summary>
        /// Both folder paths use the empty string to mean "not chosen". A cancelled dialog in the
        /// button handlers stores it, and Execute_Click then refuses to run.
        /// </summary>
        private string 分類先フォルダ = "";
        private string 分類元フォルダ = "";

        public MainWindow()
        {
            InitializeComponent();
            this.Title = appName;
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            分類元フォルダ = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures);
            分類先フォルダ = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);
        }




        /// <summary>
        /// Pushes a nested dispatcher frame and queues a Background-priority callback that ends it.
        /// Input and render work of higher priority is processed before the callback runs and
        /// control returns to the copy loop.
        /// </summary>
        private void DoEvents()
        {
            DispatcherFrame frame = new DispatcherFrame();

            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new DispatcherOperationCallback(delegate (object obj) {
                ((DispatcherFrame)obj).Continue = false;
                return null;
            }), frame);

            try
            {
                Dispatcher.PushFrame(frame);
            }
            catch (System.Windows.Markup.XamlParseException)
            {
                Console.WriteLine("Not a JPEG file");
            }
        }

        private enum OpenTarget
        {
            Desktop,
            Pictures
        }
        /// <summary>
        /// Returns the chosen folder path, or an empty string when the dialog is closed without OK.
        /// trg only picks the starting directory.
        /// </summary>
        private string フォルダ選択ダイアログを開く(OpenTarget trg)
        {
            string str初期ディレクトリ = "";
            if (trg == OpenTarget.Desktop)
            {
                str初期ディレクトリ = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);
            }
            else if (trg == OpenTarget.Pictures)
            {
                str初期ディレクトリ = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures);
            }

            var dlg = new CommonOpenFileDialog()
            {
                Title = "フォルダ選択",
                // フォルダ選択ダイアログにする
                IsFolderPicker = true,
                DefaultDirectory = @"C:\",
                InitialDirectory = str初期ディレクトリ
    };

            // ファイル選択ダイアログを表示する
            if (dlg.ShowDialog() != CommonFileDialogResult.Ok) return "";

            return dlg.FileName;
        }

        /// <summary>
        /// Only files directly inside the source folder are copied, because the list comes from a
        /// non-recursive GetFiles. The progress bar steps once per file, skipped files included, so
        /// it ends exactly at files.Length.
        /// </summary>
        private void Execute_Click(object sender, RoutedEventArgs e)
        {
            Progress.Value = 0;
            if (分類元フォルダ == "")
            {
                MessageBox.Show("分類元を指定してください", appName, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }
            if (分類先フォルダ == "")
            {
                MessageBox.Show("分類先を指定してください", appName, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            撮影日時の取得 撮影日時の取得オブジェクト = new 撮影日時の取得();
            string[] files = 撮影日時の取得オブジェクト.フォルダのファイルの一覧の取得(分類元フォルダ);

            //プログレスバー準備
            Progress.Minimum = 0;
            Progress.Maximum = files.Length;
            Progress.Value = 0;
            int コピー失敗数 = 0;

            foreach (string item in files)
            {
                // .ini files are not copied, but they still advance the bar so that Value reaches
                // Maximum.
                if (Path.GetExtension(item).ToLower() == ".ini")
                {
                    Progress.Value++;
                    continue;
                }
                string str保存フォルダ = "";
                // A null date sends the file to the 未分類 folder instead of a year and month folder.
                DateTime? date撮影日時 = 撮影日時の取得オブジェクト.撮影年月日の取得(item);
                if (date撮影日時 != null)
                {
                    // A date of March 2021 gives 分類先\2021\2021-03.
                    str保存フォルダ = 分類先フォルダ + "\\" + ((DateTime)date撮影日時).Year.ToString("0000") + "\\" + ((DateTime)date撮影日時).Year.ToString("0000") + "-" + ((DateTime)date撮影日時).Month.ToString("00");
                }
                else
                {
                    str保存フォルダ = 分類先フォルダ + "\\未分類";

                }
                // CreateDirectory succeeds without change when the folder already exists, so it
                // can be called for every file.
                Directory.CreateDirectory(str保存フォルダ);
                try
                {
                    // Copy does not overwrite, so a name already in the target throws. The catch
                    // logs the path and moves on, keeping the existing file; any other failure is
                    // counted for the closing message.
                    File.Copy(item, str保存フォルダ + "\\" + Path.GetFileName(item));
                }
                catch
                {
                    Console.WriteLine(item);
                    if (!File.Exists(str保存フォルダ + "\\" + Path.GetFileName(item))) コピー失敗数++;
                }
                Progress.Value++;
                DoEvents();

            }
            // The failure line is appended only when the count is above zero; for example, 3
            // failures add a second line ending in "3 件". The destination folder is then opened
            // through the shell.
            MessageBox.Show("ファイルの分類が終了しました" + (コピー失敗数 > 0 ? "\nコピーできなかったファイル: " + コピー失敗数 + " 件" : ""), appName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            System.Diagnostics.Process.Start(分類先フォルダ);
        }

        private void FromFolder_Click(object sender, RoutedEventArgs e)
        {
            // The button turns green even when the dialog is cancelled. In that case the field and
            // tooltip become empty, and Execute_Click stops with a warning.
            分類元フォルダ = フォルダ選択ダイアログを開く(OpenTarget.Pictures);
            ((System.Windows.Controls.Button)sender).Background = Brushes.GreenYellow;
            ((System.Windows.Controls.Button)sender).ToolTip = 分類元フォルダ;
        }

        private void ToFolder_Click(object sender, RoutedEventArgs e)
        {
            // Same handling as the source button: a cancel clears the destination path.
            分類先フォルダ = フォルダ選択ダイアログを開く(OpenTarget.Desktop);
            ((System.Windows.Controls.Button)sender).Background = Brushes.GreenYellow;
            ((System.Windows.Controls.Button)sender).ToolTip = 分類先フォルダ;
        }

        private void BtnHelp_Click(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start("https://help.example/photo-sorter/");
        }
    }
}
