/*
 * Lets a user pick Solid Edge files, or every matching file in one folder, and then add, edit or
 * delete one custom property in all of them at once through the SolidEdgeFileProperties library.
 * SelectTargets and Exclude_Click keep listSEFiles and the listFiles box in step, and
 * BtnUpdate_Click walks that list in order, opening each file's property sets and changing only
 * the set named "Custom". The mode flags are copied from the radio buttons each time the
 * dispatcher goes idle, and propertyType follows the type combo box. Both are read when the update
 * runs. The file list's buttons and menu items show a file's shell property dialog through
 * ShellExecuteEx or start the file with Process.Start.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Shapes;
using SolidEdgeFileProperties;
using System.IO;
using System.Windows.Interop;

namespace Edit_Custom_Props
{
    /// <summary>
    /// Values are cast straight from the type combo box's SelectedIndex, so the member order here
    /// must match the order of its items: 0 text, 1 number, 2 date, 3 boolean.
    /// </summary>
    public enum ePropType { ePropText, ePropNumber, ePropDate, ePropBoolean }
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    /// 
    internal partial class MainWindow : Window
    {
        /// <summary>
        /// Directory of the first file in listSEFiles, set each time files are picked in file mode
        /// and shown in txtSEFileDir.
        /// </summary>
        private string strFile;
        /// <summary>
        /// Starting location for both pickers; TxtSEFileDir_TextChanged keeps it equal to any
        /// non-empty path shown in txtSEFileDir.
        /// </summary>
        private string strFolder = "";
        /// <summary>
        /// Path of the file being processed, kept so the error message can name the file where the
        /// update stopped.
        /// </summary>
        private string strCurrFile = "";
        /// <summary>
        /// Mode flags copied from the three radio buttons by the idle handler rather than in their
        /// own events; BtnUpdate_Click reads only these copies.
        /// </summary>
        bool bAddProp, bDeleteProp, bEditProp;
        ePropType propertyType;
        /// <summary>
        /// Paths to process, in the order they were added; picks add to it without clearing it, and
        /// the Contains checks keep each path in it once.
        /// </summary>
        List<string> listSEFiles = new List<string>();
        /// <summary>
        /// Starts in file mode with Add selected and the window at its collapsed width of 364, then
        /// hooks the idle event that keeps the mode flags in step with the radio buttons.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
            MainTitle.Content = Title;
            rbFile.IsChecked = true;
            rbFolder.IsChecked = false;
            rbAddProp.IsChecked = true;
            bAddProp = true;
            Width = 364;
            // Settooltips overrides tooltip metadata process-wide, which WPF allows only once per
            // type, so it must stay a one-time call here.
            Settooltips();

            btnBrowse.Focus();

            ComponentDispatcher.ThreadIdle += ComponentDispatcher_ThreadIdle;
        }

        /// <summary>
        /// Runs whenever the UI thread's queue empties, so the flags and the enabled state of the
        /// value and type inputs follow the radio buttons without a handler on each one. In Delete
        /// mode both inputs are disabled, since deletion needs only a name.
        /// </summary>
        private void ComponentDispatcher_ThreadIdle(object sender, EventArgs e)
        {
            bAddProp = (bool)(rbAddProp.IsChecked);
            bDeleteProp = (bool)(rbDeleteProp.IsChecked);
            bEditProp = (bool)(rbEditProp.IsChecked);
            txtPropValue.IsEnabled = !bDeleteProp;
            txtPropType.IsEnabled = !bDeleteProp;
        }
        private void Minimize_Program(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }
        private void Close_Program(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        private void TextBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {

        }
        /// <summary>
        /// Toggles between normal and maximized, swapping the button glyph and squaring the title
        /// bar's corners when maximized (rounded 25 and 15 at the top when normal). In the
        /// minimized state neither case matches and nothing changes.
        /// </summary>
        private void WindowNormalMaximize()
        { 
            switch (this.WindowState)
            {
                case WindowState.Normal:
                    MaximizeProgram.Content = "🗗";
                    this.WindowState = WindowState.Maximized;
                    TitleDrawBar.CornerRadius = new CornerRadius(0.0);
                    break;
                case WindowState.Maximized:
                    MaximizeProgram.Content = "🗖";
                    this.WindowState = WindowState.Normal;
                    TitleDrawBar.CornerRadius = new CornerRadius(25, 15, 0, 0);
                    break;
            }
        }
        private void Maximize_Program(object sender, RoutedEventArgs e)
        {
            WindowNormalMaximize();
        }
        /// <summary>
        /// DragMove returns only once the button is released, so a double-click first finishes its
        /// drag and then toggles the window size.
        /// </summary>
        private void DrawWindow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
            if (e.ClickCount == 2)
            {
                WindowNormalMaximize();
            }
        }
        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
        /// <summary>
        /// Collects targets in file mode from a multi-select picker limited to the five Solid Edge
        /// extensions, otherwise from the top level of a chosen folder. New paths are added after
        /// those already in listSEFiles, so repeated picks build one combined list.
        /// </summary>
        private void SelectTargets(object sender, RoutedEventArgs e)
        {
            if (rbFile.IsChecked == true)
            {
                System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
                openFileDialog.Filter = "SE File|*.par;*.psm;*.asm;*.dft;*.pwd";
                openFileDialog.Title = "Select a Solid Edge file..";
                openFileDialog.Multiselect = true;
                openFileDialog.InitialDirectory = strFolder;
                if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    foreach (string strFiles in openFileDialog.FileNames)
                    {
                        if (!(listSEFiles.Contains(strFiles)))
                        {
                            listSEFiles.Add(strFiles);
                        }
                    }
                    if (listSEFiles.Count > 0)
                    {
                        lblstatus.Content = "▶";
                        // Only the first file's directory is shown, even when later picks came
                        // from other folders.
                        strFile = System.IO.Path.GetDirectoryName(listSEFiles[0]);
                        txtSEFileDir.Text = strFile;
                    }
                }
            }
            else
            {
                System.Windows.Forms.FolderBrowserDialog folderDialog = new System.Windows.Forms.FolderBrowserDialog();
                folderDialog.SelectedPath = strFolder;
                folderDialog.ShowDialog();
                // The path the dialog holds after it closes is used as the new folder and scanned.
                strFolder = folderDialog.SelectedPath;
                txtSEFileDir.Text = strFolder;
                lblstatus.Content = "▶";
                // The pattern string is split on '|' by GetFilesFromDirectory, one
                // Directory.GetFiles call per extension.
                string[] strSEFiles = GetFilesFromDirectory(strFolder, "*.par|*.psm|*.asm|*.dft|*.pwd");
                foreach (string strFiles in strSEFiles)
                {
                    if (!(listSEFiles.Contains(strFiles)))
                    {
                        listSEFiles.Add(strFiles);
                    }
                }
            }
            // Rebuilds the list box from listSEFiles so it shows every collected path, not just
            // this pick, then appends the total count and expands the window to 698 to show the
            // list.
            listFiles.Items.Clear();
            foreach(string strFile in listSEFiles)
            {
                listFiles.Items.Add(strFile);
            }
            lblstatus.Content += " Total " + listSEFiles.Count.ToString() + " files selected for processing.";
            this.Width = 698;
            btnShow.Content = "<";
            listFiles.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Returns the files in strDirIn that match any '|'-separated pattern, without subfolders;
        /// for "*.par|*.psm" it runs two searches and joins their results in pattern order. Any
        /// exception returns an empty array, because the result is assigned only after every search
        /// has finished.
        /// </summary>
        public string[] GetFilesFromDirectory(string strDirIn, string strFilters)
        {
            string[] strSEFiles = { };
            try
            {
                string[] strExts = strFilters.Split(new char[] { '|' });
                ArrayList strFilterFiles = new ArrayList();

                foreach (string strExtension in strExts)
                    strFilterFiles.AddRange(
                    Directory.GetFiles(strDirIn, strExtension, SearchOption.TopDirectoryOnly));

                strSEFiles = (string[])strFilterFiles.ToArray(typeof(string));
                return strSEFiles;
            }
            catch (Exception)
            {
                return strSEFiles;
            }
        }
        /// <summary>
        /// Managed copy of the native SHELLEXECUTEINFO struct; the field order and sequential
        /// layout must match the native one. CharSet.Auto here and on the ShellExecuteEx import
        /// keeps strings marshalled the same way on both sides.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct SHELLEXECUTEINFO
        {
            public int cbSize;
            public uint fMask;
            public IntPtr hwnd;
            [MarshalAs(UnmanagedType.LPTStr)]
            public string lpVerb;
            [MarshalAs(UnmanagedType.LPTStr)]
            public string lpFile;
            [MarshalAs(UnmanagedType.LPTStr)]
            public string lpParameters;
            [MarshalAs(UnmanagedType.LPTStr)]
            public string lpDirectory;
            public int nShow;
            public IntPtr hInstApp;
            public IntPtr lpIDList;
            [MarshalAs(UnmanagedType.LPTStr)]
            public string lpClass;
            public IntPtr hkeyClass;
            public uint dwHotKey;
            public IntPtr hIcon;
            public IntPtr hProcess;
        }

        [DllImport("shell32.dll", CharSet = CharSet.Auto)]
        private static extern bool ShellExecuteEx(ref SHELLEXECUTEINFO lpExecInfo);

        /// <summary>
        /// Shell show-window flag and mask used by ShowFileProperties to open a file's property
        /// dialog through the "properties" verb.
        /// </summary>
        const int SW_SHOW = 5;
        const uint SEE_MASK_INVOKEIDLIST = 12;
        /// <summary>
        /// Validates the inputs and then applies the chosen action to every file in listSEFiles,
        /// saving each file before moving on. The status line reports how many files were changed
        /// out of the total.
        /// </summary>
        private void BtnUpdate_Click(object sender, RoutedEventArgs e)
        {
            PropertySets ci_pso = null;
            SolidEdgeFileProperties.Properties pi_props = null;
            int count = 0;
            string strprocess = "Added"; 
            try
            {
                // The wait cursor is reset in the finally block, so it also clears after the early
                // returns below.
                Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
                // The prompt text shown in the path box counts as nothing selected.
                if(String.IsNullOrEmpty(txtSEFileDir.Text) || txtSEFileDir.Text.Equals("Select files or a directory"))
                {
                    System.Windows.Forms.MessageBox.Show("File not selected for processing..", "No file selected", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                    return;
                }
                if (listSEFiles.Count == 0)
                {
                    MessageBox.Show("Files not selected for processing..", "Select Files", MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.None);
                    return;
                }
                if(String.IsNullOrEmpty(txtPropname.Text))
                {
                    MessageBox.Show("Property name cannot be empty...", "Invalid Input", MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.None);
                    return;
                }
                // Type and value are checked only for Add and Edit; Boolean needs no check because
                // the Yes and No buttons always give a value.
                if(bAddProp || bEditProp)
                {
                    if (String.IsNullOrEmpty(txtPropType.Text))
                    {
                        MessageBox.Show("Property Type cannot be empty....", "Invalid Input", MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.None);
                        return;
                    }
                    if (propertyType == ePropType.ePropText || propertyType == ePropType.ePropNumber)
                    {
                        if (String.IsNullOrEmpty(txtPropValue.Text))
                        {
                            MessageBox.Show("Property value cannot be empty...", "Invalid Input", MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.None);
                            return;
                        }
                    }
                    else if(propertyType == ePropType.ePropDate)
                    {
                        if(String.IsNullOrEmpty(txtDatePicker.Text))
                        {
                            MessageBox.Show("Property value cannot be empty...", "Invalid Input", MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.None);
                            return;
                        }
                    }
                }
                // Files are processed one after another; an exception jumps to the catch, so files
                // before the failing one stay saved and the rest are left untouched.
                foreach (string strSEFile in listSEFiles)
                {
                    strCurrFile = strSEFile;
                    ci_pso = new SolidEdgeFileProperties.PropertySets();
                    ci_pso.Open(strSEFile, false);
                    foreach (SolidEdgeFileProperties.Properties pi_propSets in ci_pso)
                    {
                        //Custom property sets
                        if (pi_propSets.Name == "Custom")
                        {
                            // In Add mode the property is added without looking for an existing
                            // one, saved, counted, and the break leaves the set loop for this
                            // file.
                            if (bAddProp == true)
                            {
                                if (propertyType == ePropType.ePropText)
                                    pi_propSets.Add(txtPropname.Text, txtPropValue.Text);
                                else if (propertyType == ePropType.ePropNumber)
                                {
                                    int intText = 0;
                                    // If parsing fails, intText stays 0, so text such as
                                    // "99999999999" that overflows int adds the property with the
                                    // value 0.
                                    if(int.TryParse(txtPropValue.Text, out intText))
                                    {
                                        intText = int.Parse(txtPropValue.Text);
                                    }
                                    pi_propSets.Add(txtPropname.Text, intText);
                                }
                                    
                                else if (propertyType == ePropType.ePropDate)
                                    pi_propSets.Add(txtPropname.Text, txtDatePicker.SelectedDate);
                                else
                                {
                                    if (rbYes.IsChecked == true)
                                    {
                                        pi_propSets.Add(txtPropname.Text, true);
                                    }
                                    else
                                    {
                                        pi_propSets.Add(txtPropname.Text, false);
                                    }
                                }
                                pi_propSets.Save();
                                count++;
                                break;
                            }
                            // Edit and Delete act only on a property whose name equals the entered
                            // name exactly, so a file without it is neither changed nor counted.
                            foreach (Property pi_prop in pi_propSets)
                            {
                                if (pi_prop.Name == txtPropname.Text)
                                {
                                    if (bDeleteProp == true)
                                    {
                                        pi_prop.Delete();
                                        count++;
                                        pi_propSets.Save();
                                        break;
                                    }
                                    else if (bEditProp == true)
                                    {
                                        if (propertyType == ePropType.ePropText)
                                            pi_prop.Value = txtPropValue.Text;
                                        else if (propertyType == ePropType.ePropNumber)
                                        {
                                            int intText;
                                            // As in Add, a value that does not parse as int is
                                            // written as 0.
                                            int.TryParse(txtPropValue.Text, out intText);
                                            pi_prop.Value = intText;
                                        }
                                        else if (propertyType == ePropType.ePropDate)
                                            pi_prop.Value = txtDatePicker.SelectedDate;
                                        else
                                            pi_prop.Value = rbYes.IsChecked == true;
                                        // count grows once per changed file, so with five files
                                        // and the property present in three the status reads "for
                                        // 3 out of 5 files".
                                        count++;
                                        pi_propSets.Save();
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    ci_pso.Save();
                    ci_pso.Close();
                }
                lblstatus.Content = "▶";
                // Edit is tested before Add and Delete, matching the order the flags are used in
                // the loop.
                if (bEditProp == true)
                    strprocess = "Edited";
                else if (bAddProp == true)
                    strprocess = "Added";
                else if (bDeleteProp == true)
                    strprocess = "Deleted";
                lblstatus.Content +=" Property " + strprocess + " successfully for " + count + " out of " + listSEFiles.Count + " files.";
            }
            catch (Exception ex)
            {
                // Names the file that failed and tells the user that the files after it were not
                // processed.
                MessageBox.Show(strCurrFile + "\n\n" + ex.Message + "\n\nThe files after it were not processed.", "Update failed", MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.None);
            }
            finally
            {
                Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
                if (pi_props != null)
                {
                    Marshal.ReleaseComObject(pi_props);
                    pi_props = null;
                }
                // After an exception ci_pso still refers to the file that failed, so it is closed
                // and its COM object released here.
                if (ci_pso != null)
                {
                    ci_pso.Close();
                    if (Marshal.IsComObject(ci_pso))
                        Marshal.ReleaseComObject(ci_pso);
                    ci_pso = null;
                }
            }

        }
        private void Settooltips()
        {
            // Raises the default tooltip show time to Int32.MaxValue for all elements, so the long
            // help tooltip stays open while the mouse is on it.
            ToolTipService.ShowDurationProperty.OverrideMetadata(typeof(DependencyObject), new FrameworkPropertyMetadata(Int32.MaxValue));
            imgInfo.ToolTip = "A tool for manipulating custom properties of multiple Solid Edge files.\n\n" +
                              " - The process outcome is shown at the bottom when done.\n" +
                              " - Press the expand button to see the list of selected files.\n" +
                                " - Double click a file to see file properties.\n" +                            
                              "-  Right-click on a file for additional options.\n\n" +
                              "- Regards,\n   Solralix.";


        }

        /// <summary>
        /// Rejects typed text containing any non-digit while the type is Number, so "12" is
        /// accepted and "-" or "." is refused; other types accept any input.
        /// </summary>
        private void NumberValidationTextBox(object sender, TextCompositionEventArgs e)
        {
            if (propertyType == ePropType.ePropNumber)
            {
                Regex regex = new Regex("[^0-9]+");
                e.Handled = regex.IsMatch(e.Text);
            }
        }
        /// <summary>
        /// Resets the value box and shows only the input that suits the new type: Yes/No buttons
        /// for Boolean (Yes preselected), the date picker for Date, the text box for Text and
        /// Number.
        /// </summary>
        private void TxtPropType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A SelectedIndex of -1 casts to a value no branch below matches, so the visible
            // inputs stay as they were.
            propertyType = (ePropType)txtPropType.SelectedIndex;
            txtPropValue.Text = "";
            if (propertyType == ePropType.ePropBoolean)
            {
                txtPropValue.Visibility = Visibility.Hidden;
                txtDatePicker.Visibility = Visibility.Hidden;
                rbYes.Visibility = Visibility.Visible;
                rbNo.Visibility = Visibility.Visible;
                rbYes.IsChecked = true;
            }
            else if (propertyType == ePropType.ePropDate)
            {
                txtPropValue.Visibility = Visibility.Hidden;
                txtDatePicker.Visibility = Visibility.Visible;
                rbYes.Visibility = Visibility.Hidden;
                rbNo.Visibility = Visibility.Hidden;
            }
            else if (propertyType == ePropType.ePropText || propertyType == ePropType.ePropNumber)
            {
                txtPropValue.Visibility = Visibility.Visible;
                txtDatePicker.Visibility = Visibility.Hidden;
                // The radio buttons are only touched when they are not null.
                if (rbYes != null)
                    rbYes.Visibility = Visibility.Hidden;
                if (rbNo != null)
                    rbNo.Visibility = Visibility.Hidden;
            }
         }

        /// <summary>
        /// Toggles the file list by the button's glyph: "&gt;" expands to width 698 and shows the
        /// list, "&lt;" collapses to 364 and hides it.
        /// </summary>
        private void BtnShow_Click(object sender, RoutedEventArgs e)
        {
            if(btnShow.Content.ToString() == ">")
            {
                this.Width = 698;
                btnShow.Content = "<";
                listFiles.Visibility = Visibility.Visible;
            }
            else
            {
                this.Width = 364;
                btnShow.Content = ">";
                listFiles.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Each list handler returns when nothing is selected and otherwise passes the selected
        /// path on.
        /// </summary>
        private void BtnProp_Click(object sender, RoutedEventArgs e)
        {
            if (listFiles.SelectedIndex == -1)
                return;
            string strFileIn = listFiles.SelectedValue.ToString();
            if (!String.IsNullOrEmpty(strFileIn))
            {
                ShowFileProperties(strFileIn);
            }
        }

        private void BtnOpen_Click(object sender, RoutedEventArgs e)
        {
            if (listFiles.SelectedIndex == -1)
                return;
            string strFileIn = listFiles.SelectedValue.ToString();
            if (!String.IsNullOrEmpty(strFileIn))
            {
                // Hands the path to Process.Start, which starts it as a file, not as a program
                // with arguments.
                System.Diagnostics.Process.Start(strFileIn); 
            }
        }

        /// <summary>
        /// Opens the shell's property dialog for Filename and returns ShellExecuteEx's success
        /// flag. cbSize must be set from the struct's marshalled size, or the call rejects the
        /// struct.
        /// </summary>
        public static bool ShowFileProperties(string Filename)
        {
            SHELLEXECUTEINFO info = new SHELLEXECUTEINFO();
            info.cbSize = Marshal.SizeOf(info);
            info.lpVerb = "properties";
            info.lpFile = Filename;
            info.nShow = SW_SHOW;
            info.fMask = SEE_MASK_INVOKEIDLIST;

            return ShellExecuteEx(ref info);
        }

        private void ListFiles_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (listFiles.SelectedIndex == -1)
                return;
            string strFileIn = listFiles.SelectedValue.ToString();
            if (!String.IsNullOrEmpty(strFileIn))
            { 
                ShowFileProperties(strFileIn); 
            }
        }

        /// <summary>
        /// Opens the online help page through Process.Start.
        /// </summary>
        private void BtnHelp_Click(object sender, RoutedEventArgs e)
        {
            Process.Start("https://docs.plm.automation.siemens.com/tdoc/se/2020/se_help#uid:xid1129777:xid1325276:xid1325280:index_customize_solid_edge:xid280044:prop7d:prop3d"); 
        }

        private void ViewProp_click(object sender, RoutedEventArgs e)
        {
            if (listFiles.SelectedIndex == -1)
                return;
            string strFileIn = listFiles.SelectedValue.ToString();
            if (!String.IsNullOrEmpty(strFileIn)) 
                ShowFileProperties(strFileIn); 
        }

        /// <summary>
        /// Removes the selected path from listSEFiles, so later updates skip it, then rebuilds the
        /// list box and the count; since each path is in the list once, Remove drops it completely.
        /// </summary>
        private void Exclude_Click(object sender, RoutedEventArgs e)
        {
            if (listFiles.SelectedIndex == -1)
                return;
            string strFileIn = listFiles.SelectedValue.ToString();
            if (!String.IsNullOrEmpty(strFileIn))
            {
                listSEFiles.Remove(strFileIn);
                listFiles.Items.Clear();
                foreach (string strFile in listSEFiles)
                {
                    listFiles.Items.Add(strFile);
                }
                lblstatus.Content = "▶";
                lblstatus.Content += " Total " + listSEFiles.Count.ToString() + " files selected for processing.";
            }
        }

        /// <summary>
        /// Keeps strFolder equal to the shown path, so the next file or folder dialog opens where
        /// the last selection was.
        /// </summary>
        private void TxtSEFileDir_TextChanged(object sender, TextChangedEventArgs e)
        {
            if(!String.IsNullOrEmpty(txtSEFileDir.Text))
            {
                strFolder = txtSEFileDir.Text;
            }
        }

        /// <summary>
        /// Same action as BtnOpen_Click, for the list's right-click menu.
        /// </summary>
        private void OpenFile_click(object sender, RoutedEventArgs e)
        {
            if (listFiles.SelectedIndex == -1)
                return;
            string strFileIn = listFiles.SelectedValue.ToString();
            if (!String.IsNullOrEmpty(strFileIn))
                System.Diagnostics.Process.Start(strFileIn); 
        }
    }
}
