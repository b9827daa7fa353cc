/*
 * Adds a comments split button with seven entries to an "Acrobat" ribbon tab in AutoCAD, and turns
 * clicks on it into command strings queued on the active drawing. Initialize loads the image
 * dictionary and subscribes to workspace changes, application quit and the end of each drawing's
 * commands. The ribbon is built by CreateRibbon, which runs when WSCURRENT changes or the RIBBON
 * command ends, and calls BribeTecCreate only when the tab, the panel or the split button is
 * missing. The constructor makes this instance the ribbon's command handler, so clicks reach
 * Execute, which routes a button by its Id, or else by its text. The static ribbonControl captured
 * in CreateRibbon is what BribeTecCreate adds the tab to and what BribeTecBeginQuit removes it
 * from.
 */
#region Namespaces

using System;

using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Win32;

using System.Windows.Documents;


//AutoCAD Namespaces
using Autodesk.AutoCAD.Runtime;
using acApp = Autodesk.AutoCAD.ApplicationServices.Application;
using Autodesk.AutoCAD.ApplicationServices;
using acDoc = Autodesk.AutoCAD.ApplicationServices.Document;
using Autodesk.AutoCAD.GraphicsInterface;
//Internal Ribbon Namespaces
using Autodesk.Windows;
using Autodesk.AutoCAD.Ribbon;
using Autodesk.AutoCAD.PlottingServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using AdobePDFMakerX;

#endregion

namespace BribeTec
{
    #region Native Methods

    /// <summary>
    /// Exposed to COM under the given ProgId. As an IExtensionApplication, AutoCAD calls Initialize
    /// when the assembly loads and Terminate when it unloads, and as an ICommand it receives ribbon
    /// clicks through Execute.
    /// </summary>
    [ComVisible(true), ProgId("AdobeAcrobatAutoCADPDFMaker.Commands")]
	public class Commands : IExtensionApplication, ICommand
    {
        /// <summary>
        /// Win32 SetFocus, used by Execute to give keyboard focus to the AutoCAD main window.
        /// ExactSpelling stops the marshaller from looking for A or W suffixed names.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto, ExactSpelling = true)]
        public static extern IntPtr SetFocus(HandleRef hWnd);

        #endregion

        #region Constructor
        public Commands()
        {
            // Each construction replaces the global ribbon command handler with this instance,
            // which is how Execute receives the clicked RibbonButton as its parameter.
            ComponentManager.CommandHandler = this;
        }
        #endregion

        #region Private Variables
        /// <summary>
        /// These Ids are set on the created items and matched again in ExecuteDropDownSelection and
        /// CreateRibbon, so each pair must stay identical.
        /// </summary>
        private const string commentsPanelId = "ReviewAndCommentPanel";
        private const string importCommentsButtonId = "ImportCommentsButton";
        private const string showhideCommentsButtonId = "ShowHideCommentsButton";
        private const string deleteallCommentsButtonId = "DeleteAllCommentsButton";
        private const string deletevisibleCommentsButtonId = "DeleteVisibleCommentsButton";
        private const string openpopupsCommentsButtonId = "OpenPopupsCommentsButton";
        private const string closepopupsCommentsButtonId = "ClosePopupsCommentsButton";
        private const string instructionsCommentsButtonId = "InstructionsCommentsButton";
        private const string commentsDropDownId = "CommentsDropDownButton";
        /// <summary>
        /// Static, so the state is shared by every instance. ribbonDictionary is loaded in
        /// Initialize, ribbonControl is captured in CreateRibbon, and strings is refreshed on each
        /// BribeTecCreate call.
        /// </summary>
        public static ResourceDictionary ribbonDictionary;
        private static RibbonControl ribbonControl;
        private static PDFMakerStrings strings;
        #endregion

        #region Private Methods
        /// <summary>
        /// Fallback for buttons that carry no known Id. It matches the button text against five
        /// localized menu strings, and the first match queues its command. A text that matches none
        /// does nothing. Because the match is on displayed text, it only works if the same string
        /// source produced the button's label.
        /// </summary>
        private static void ExecutePDFMakerCommands(RibbonButton item)
        {
            if (item != null)
            {
                // A new string source is created on every click, rather than reusing the static
                // strings field.
                PDFMakerStrings makerStrings = new WordClass().Strings() as PDFMakerStrings;
                if (item.Text == makerStrings.Get(PDFMakerStringID.PDFMakeMenu_Make))
                {
                    // The trailing space submits the command as Enter would. The flags ask to
                    // activate the document, not to wrap up an inactive one, and not to echo the
                    // command.
                    acApp.DocumentManager.MdiActiveDocument.SendStringToExecute(@"PELSAZO_PDF ", true, false, false);
                }
                else if (item.Text == makerStrings.Get(PDFMakerStringID.PDFMakeMenu_MakeAndMail))
                {
                    acApp.DocumentManager.MdiActiveDocument.SendStringToExecute(@"PELSAZO_PDFMAIL ", true, false, false);
                }
                else if (item.Text == makerStrings.Get(PDFMakerStringID.PDFMakeMenu_MakeAndReview))
                {
                    acApp.DocumentManager.MdiActiveDocument.SendStringToExecute(@"PELSAZO_PDFREVIEW ", true, false, false);
                }
                else if (item.Text == makerStrings.Get(PDFMakerStringID.PDFMakeMenu_BatchMake))
                {
                    acApp.DocumentManager.MdiActiveDocument.SendStringToExecute(@"PELSAZO_PDFBATCH ", true, false, false);
                }
                else if (item.Text == makerStrings.Get(PDFMakerStringID.PDFMakeToolBar_PDFSettings))
                {
                    acApp.DocumentManager.MdiActiveDocument.SendStringToExecute(@"PELSAZO_PDFSETTINGS ", true, false, false);
                }
            }
        }

        /// <summary>
        /// Maps each of the seven comment entries to its command string by Id. Any other Id, or a
        /// null Id, goes to ExecutePDFMakerCommands. A null button does nothing.
        /// </summary>
        private static void ExecuteDropDownSelection(RibbonButton button)
        {
            if (button != null)
            {
                if (button.Id != null)
                {
                    switch (button.Id)
                    {
                        case importCommentsButtonId:
                            acApp.DocumentManager.MdiActiveDocument.SendStringToExecute(@"PDFIC _F ", true, false, false);
                            break;
                        case showhideCommentsButtonId:
                            acApp.DocumentManager.MdiActiveDocument.SendStringToExecute(@"PDFICHIDE _F ", true, false, false);
                            break;
                        case deleteallCommentsButtonId:
                            acApp.DocumentManager.MdiActiveDocument.SendStringToExecute(@"PDFICDEL _A ", true, false, false);
                            break;
                        case deletevisibleCommentsButtonId:
                            acApp.DocumentManager.MdiActiveDocument.SendStringToExecute(@"PDFICDEL _V ", true, false, false);
                            break;
                        case openpopupsCommentsButtonId:
                            acApp.DocumentManager.MdiActiveDocument.SendStringToExecute(@"PDFICOPEN _A ", true, false, false);
                            break;
                        case closepopupsCommentsButtonId:
                            acApp.DocumentManager.MdiActiveDocument.SendStringToExecute(@"PDFICCLOSE _A ", true, false, false);
                            break;
                        case instructionsCommentsButtonId:
                            acApp.DocumentManager.MdiActiveDocument.SendStringToExecute(@"PDFSHOWINS ", true, false, false);
                            break;
                        default:
                            // For example, the split button's own Id, commentsDropDownId, is not
                            // listed here, so a click on it lands in this branch.
                            ExecutePDFMakerCommands(button);
                            break;
                    }
                }
                else
                {
                    ExecutePDFMakerCommands(button);
                }
            }
        }
        #endregion

        #region IExtensionApplication Members

        /// <summary>
        /// Subscription order does not matter. Each handler only reacts to later events, and none
        /// of them touches the ribbon before it exists.
        /// </summary>
        public void Initialize()
        {
            try
            {
                // This must load before BribeTecCreate reads the comments image from it. An
                // exception at any step skips the remaining steps, and the catch swallows it so
                // loading continues.
                ribbonDictionary = System.Windows.Application.LoadComponent(new Uri("/AcrobatAcadICRibbon;component/RibbonDictionary.9.00.xaml", UriKind.Relative)) as ResourceDictionary;

                // Event subscriptions use named methods so that Terminate can detach them: C#
                // removes a delegate equal in target and method to the one added.
                acApp.BeginQuit += new EventHandler(BribeTecBeginQuit);
                acApp.SystemVariableChanged += new SystemVariableChangedEventHandler(AutoCAD_SystemVariableChanged);
                // Attaches to every drawing, those open when the application loads and those opened later.
                acApp.DocumentManager.DocumentCreated += (sender, e) => e.Document.CommandEnded += new CommandEventHandler(Document_CommandEnded);
                // Only drawings already open when this runs. Later ones are covered by the
                // DocumentCreated handler above.
                foreach (acDoc document in acApp.DocumentManager)
                {
                    document.CommandEnded += new CommandEventHandler(Document_CommandEnded);
                }

                // Stays null until CreateRibbon runs; BribeTecBeginQuit checks for that.
                ribbonControl = null;
            }
            catch
            { } //do nothing
        }

        /// <summary>
        /// Idempotent. On the first call with no tab, the full tab, panel and button are built. On
        /// a later call where the tab, panel and split button all exist, nothing is added. A call
        /// with no ribbon palette, or a hidden ribbon, also does nothing.
        /// </summary>
        private void CreateRibbon()
        {
            if (RibbonServices.RibbonPaletteSet != null)
            {
                // Captured here so that BribeTecCreate and BribeTecBeginQuit work on the same
                // control.
                ribbonControl = RibbonServices.RibbonPaletteSet.RibbonControl;
                if (ribbonControl != null && ribbonControl.IsVisible)
                {
                    RibbonTab tab = ribbonControl.FindTab("Acrobat");
                    // A null tab makes BribeTecCreate build the tab as well; a found tab without
                    // the panel gets a new panel.
                    if (( tab == null ) || (tab.FindPanel(commentsPanelId) == null))
                    {
                        BribeTecCreate(tab);
                    }
                    else
                    {
                        // The panel exists but lacks the split button, so BribeTecCreate adds only
                        // the button into the panel's first row.
                        if (tab.FindPanel(commentsPanelId) != null && !(tab.FindPanel(commentsPanelId).FindItem(commentsDropDownId) is RibbonSplitButton))
                        {
                            BribeTecCreate(tab);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// A workspace switch can rebuild the ribbon without this tab, so the tab is checked again.
        /// The name is upper-cased so the match ignores case.
        /// </summary>
        private void AutoCAD_SystemVariableChanged(object sender, SystemVariableChangedEventArgs e)
        {
            if (e != null )
            {
                if (e.Name.ToUpper() == "WSCURRENT")
                {
                    CreateRibbon();
                }
            }
        }

        /// <summary>
        /// Catches the RIBBON command being run in any drawing. GlobalCommandName is upper-cased
        /// before comparing, so the match ignores case.
        /// </summary>
        private void Document_CommandEnded(object sender, CommandEventArgs e)
        {
            if (e != null)
            {
                if (e.GlobalCommandName.ToUpper() == "RIBBON")
                {
                    CreateRibbon();
                }
            }
        }

        /// <summary>
        /// Removes the tab on quit, if CreateRibbon captured a control and a tab with Id "Acrobat"
        /// is present. Otherwise it does nothing.
        /// </summary>
        private void BribeTecBeginQuit(object sender, EventArgs e)
        {
            if (ribbonControl != null)
            {
                RibbonTab tabRemove = ribbonControl.FindTab("Acrobat");
                if (tabRemove != null)
                {
                    ribbonControl.Tabs.Remove(tabRemove);
                    tabRemove = null;
                }
            }
        }

        /// <summary>
        /// Detaches the system variable and quit handlers added in Initialize.
        /// </summary>
        public void Terminate()
        {
            acApp.SystemVariableChanged -= new SystemVariableChangedEventHandler(AutoCAD_SystemVariableChanged);
            acApp.BeginQuit -= new EventHandler(BribeTecBeginQuit);
        }
        #endregion

        #region Class Methods

        /// <summary>
        /// Builds the seven entries, puts them under a large split button, then places that button
        /// in the existing comments panel or a new one, creating the tab too when tabAcrobat is
        /// null. It needs ribbonControl to be set when a tab has to be added.
        /// </summary>
        public static void BribeTecCreate(RibbonTab tabAcrobat)
        {
            RibbonButton importCommentsButton;
            RibbonButton showhideCommentsButton;
            RibbonButton deleteallCommentsButton;
            RibbonButton deletevisibleCommentsButton;
            RibbonButton openpopupsCommentsButton;
            RibbonButton closepopupsCommentsButton;
            RibbonButton instructionsCommentsButton;
            RibbonSplitButton commentsDropdownButton;
            RibbonPanelSource srcAcrobat;
            RibbonPanel panelAcrobat;
            bool newAcrobatPanel = false;

            // Stored in the static field, so it holds the string source of the most recent build.
            strings = new WordClass().Strings() as PDFMakerStrings;

            // Each entry gets an Id from the constants above. The Id is what
            // ExecuteDropDownSelection switches on, while Text and ToolTip come from the localized
            // strings.
            importCommentsButton = new RibbonButton();
            importCommentsButton.Id = importCommentsButtonId;
            importCommentsButton.Text = strings.Get(PDFMakerStringID.UI_RibbonCommentsImportText);
            importCommentsButton.Orientation = System.Windows.Controls.Orientation.Horizontal;
            importCommentsButton.ShowText = true;
            importCommentsButton.ToolTip = strings.Get(PDFMakerStringID.UI_RibbonCommentsImportToolTip);

            showhideCommentsButton = new RibbonButton();
            showhideCommentsButton.Id = showhideCommentsButtonId;
            showhideCommentsButton.Text = strings.Get(PDFMakerStringID.UI_RibbonCommentsShowHideText);
            showhideCommentsButton.Orientation = System.Windows.Controls.Orientation.Horizontal;
            showhideCommentsButton.ShowText = true;
            showhideCommentsButton.ToolTip = strings.Get(PDFMakerStringID.UI_RibbonCommentsShowHideToolTip);

            deleteallCommentsButton = new RibbonButton();
            deleteallCommentsButton.Id = deleteallCommentsButtonId;
            deleteallCommentsButton.Text = strings.Get(PDFMakerStringID.UI_RibbonCommentsDeleteAllText);
            deleteallCommentsButton.Orientation = System.Windows.Controls.Orientation.Horizontal;
            deleteallCommentsButton.ShowText = true;
            deleteallCommentsButton.ToolTip = strings.Get(PDFMakerStringID.UI_RibbonCommentsDeleteAllToolTip);

            deletevisibleCommentsButton = new RibbonButton();
            deletevisibleCommentsButton.Id = deletevisibleCommentsButtonId;
            deletevisibleCommentsButton.Text = strings.Get(PDFMakerStringID.UI_RibbonCommentsDeleteVisibleText);
            deletevisibleCommentsButton.Orientation = System.Windows.Controls.Orientation.Horizontal;
            deletevisibleCommentsButton.ShowText = true;
            deletevisibleCommentsButton.ToolTip = strings.Get(PDFMakerStringID.UI_RibbonCommentsDeleteVisibleToolTip);

            openpopupsCommentsButton = new RibbonButton();
            openpopupsCommentsButton.Id = openpopupsCommentsButtonId;
            openpopupsCommentsButton.Text = strings.Get(PDFMakerStringID.UI_RibbonCommentsOpenPopupsText);
            openpopupsCommentsButton.Orientation = System.Windows.Controls.Orientation.Horizontal;
            openpopupsCommentsButton.ShowText = true;
            openpopupsCommentsButton.ToolTip = strings.Get(PDFMakerStringID.UI_RibbonCommentsOpenPopupsToolTip);

            closepopupsCommentsButton = new RibbonButton();
            closepopupsCommentsButton.Id = closepopupsCommentsButtonId;
            closepopupsCommentsButton.Text = strings.Get(PDFMakerStringID.UI_RibbonCommentsClosePopupsText);
            closepopupsCommentsButton.Orientation = System.Windows.Controls.Orientation.Horizontal;
            closepopupsCommentsButton.ShowText = true;
            closepopupsCommentsButton.ToolTip = strings.Get(PDFMakerStringID.UI_RibbonCommentsClosePopupsToolTip);

            instructionsCommentsButton = new RibbonButton();
            instructionsCommentsButton.Id = instructionsCommentsButtonId;
            instructionsCommentsButton.Text = strings.Get(PDFMakerStringID.UI_RibbonCommentsInstructionsText);
            instructionsCommentsButton.Orientation = System.Windows.Controls.Orientation.Horizontal;
            instructionsCommentsButton.ShowText = true;
            instructionsCommentsButton.ToolTip = strings.Get(PDFMakerStringID.UI_RibbonCommentsInstructionsToolTip);
            //
            // Set up the commands dropdown button
            //
            commentsDropdownButton = new RibbonSplitButton();
            // The as cast yields null when the key is absent or holds something other than a
            // BitmapImage. The same image is reused as LargeImage below.
            commentsDropdownButton.Image = ribbonDictionary["AcrobatCommentsImage"] as System.Windows.Media.Imaging.BitmapImage;
            commentsDropdownButton.Text = strings.Get(PDFMakerStringID.UI_RibbonCommentsText);
            commentsDropdownButton.ShowText = true;
            commentsDropdownButton.ShowImage = true;
            commentsDropdownButton.Size = RibbonItemSize.Large;
            commentsDropdownButton.Id = commentsDropDownId;
            commentsDropdownButton.Orientation = System.Windows.Controls.Orientation.Vertical;
            commentsDropdownButton.ToolTip = strings.Get(PDFMakerStringID.UI_RibbonCommentsText);
            commentsDropdownButton.LargeImage = commentsDropdownButton.Image;
            commentsDropdownButton.ListStyle = RibbonSplitButtonListStyle.List;
            // A split button with IsSynchronizedWithCurrentItem false keeps its own image and
            // text, rather than taking on the last chosen entry.
            commentsDropdownButton.IsSplit = true;
            commentsDropdownButton.IsSynchronizedWithCurrentItem = false;

            // Order here is the order of the dropdown list.
            commentsDropdownButton.Items.Add(importCommentsButton);
            commentsDropdownButton.Items.Add(showhideCommentsButton);
            commentsDropdownButton.Items.Add(deleteallCommentsButton);
            commentsDropdownButton.Items.Add(deletevisibleCommentsButton);
            commentsDropdownButton.Items.Add(openpopupsCommentsButton);
            commentsDropdownButton.Items.Add(closepopupsCommentsButton);
            commentsDropdownButton.Items.Add(instructionsCommentsButton);

            commentsDropdownButton.KeyTip = strings.Get(PDFMakerStringID.UI_TooltipCAReview);
            //
            // Set up the panel
            //
            panelAcrobat = null;
            if (tabAcrobat != null)
            {
                panelAcrobat = tabAcrobat.FindPanel(commentsPanelId);
            }
            // Assumes the found panel's first item is a RibbonRowPanel, the layout the else branch
            // builds.
            if (panelAcrobat != null)
            {
                srcAcrobat = panelAcrobat.Source;
                (srcAcrobat.Items[0] as RibbonRowPanel).Items.Add(commentsDropdownButton);
            }
            else
            {
                // Remembered so that a new panel is added to the tab only after the tab itself is
                // sure to exist.
                newAcrobatPanel = true;
                RibbonRowPanel twoCommentsButtonPanelAcrobat = new RibbonRowPanel();
                twoCommentsButtonPanelAcrobat.Items.Add(commentsDropdownButton);

                srcAcrobat = new RibbonPanelSource();
                srcAcrobat.Id = commentsPanelId;
                srcAcrobat.Title = strings.Get(PDFMakerStringID.UI_RibbonCommentsPanelText);
                srcAcrobat.Items.Add(twoCommentsButtonPanelAcrobat);

                panelAcrobat = new RibbonPanel();
                panelAcrobat.Source = srcAcrobat;
            }

            //
            // Add tabs
            //
            if (tabAcrobat == null)
            {
                tabAcrobat = new RibbonTab();
                tabAcrobat.Title = strings.Get(PDFMakerStringID.UI_RibbonTabText);
                // Must match the FindTab lookups in CreateRibbon and BribeTecBeginQuit.
                tabAcrobat.Id = "Acrobat";
                tabAcrobat.IsContextualTab = false;
                tabAcrobat.KeyTip = strings.Get(PDFMakerStringID.UI_RibbonKeyTip);

                // Uses the static control captured by CreateRibbon.
                ribbonControl.Tabs.Add(tabAcrobat);
            }
            //
            // Add panels
            //
            if (newAcrobatPanel)
            {
                // A panel that was found already belongs to the tab, so only a new one is added,
                // which avoids adding it twice.
                tabAcrobat.Panels.Add(panelAcrobat);
            }
        }
        #endregion

        #region ICommand Members

        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Every ribbon item this handler serves is always enabled.
        /// </summary>
        public bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// Focus moves to the main window before the command string is queued. A parameter that is
        /// not a RibbonButton becomes null, and nothing is queued.
        /// </summary>
        public void Execute(object parameter)
        {
        SetFocus(new HandleRef(null, acApp.MainWindow.Handle));
            ExecuteDropDownSelection(parameter as RibbonButton);
        }
        #endregion
    }
}
