namespace BribeTec
{
	using System;
	using System.Windows;
	using System.Windows.Input;
	using System.Windows.Controls;
	using System.Windows.Media.Imaging;
	using System.Runtime.InteropServices;
	using Autodesk.AutoCAD.ApplicationServices;
	using Autodesk.AutoCAD.Runtime;
	using Autodesk.Windows;
	using Autodesk.AutoCAD.Ribbon;
	using AdobePDFMakerX;
	using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;

	/// <summary>
	/// This class is exposed to COM under this ProgId.
	/// </summary>
	[ComVisible(true)]
	[ProgId("AdobeAcrobatAutoCADPDFMaker.Commands")]

	// Summary: Implements the IExtensionApplication interface and provides methods Initialize and Terminate.
	//			Whenever PDFMaker for AutoCAD is loaded Initialize method is called.
	//			Whenever PDFMaker for AutoCAD is unloaded Terminate method is called.
	//			Also implements ICommand interface to provide support for routing commands to PDFMaker for AutoCAD.
	public class Commands : IExtensionApplication, ICommand
	{
		/// <summary>
		/// Identifier for Create PDF ribbon panel
		/// </summary>
		private const string createpdfPanelId = "CreatePDFPanel";
		
		/// <summary>
		/// Identifier for Review And Comment ribbon panel
		/// </summary>
		private const string reviewPanelId = "ReviewAndCommentPanel";
		
		/// <summary>
		/// Identifier for ImportComments ribbon button
		/// </summary>
		private const string importCommentsButtonId = "ImportCommentsButton";
		
		/// <summary>
		/// Identifier for ShowHideComments ribbon button
		/// </summary>
		private const string showhideCommentsButtonId = "ShowHideCommentsButton";
		
		/// <summary>
		/// Identifier for DeleteAllComments ribbon button
		/// </summary>
		private const string deleteallCommentsButtonId = "DeleteAllCommentsButton";
		
		/// <summary>
		/// Identifier for DeleteVisibleComments ribbon button
		/// </summary>
		private const string deletevisibleCommentsButtonId = "DeleteVisibleCommentsButton";
		
		/// <summary>
		/// Identifier for OpenPopups ribbon button
		/// </summary>
		private const string openpopupsCommentsButtonId = "OpenPopupsCommentsButton";
		
		/// <summary>
		/// Identifier for ClosePopups ribbon button
		/// </summary>
		private const string closepopupsCommentsButtonId = "ClosePopupsCommentsButton";
		
		/// <summary>
		/// Identifier for ShowInstructions ribbon button
		/// </summary>
		private const string instructionsCommentsButtonId = "InstructionsCommentsButton";

		/// <summary>
		/// Resource dictionary of Acrobat tab UI.
		/// </summary>
		public static ResourceDictionary ribbonDictionary = null;

		/// <summary>
		/// RibbonControl of AutoCAD window.
		/// </summary>
		private static RibbonControl ribbonControl = null;

		/// <summary>
		/// Resource strings from PDFMaker.
		/// </summary>
		private static PDFMakerStrings strings = null;

		/// <summary>
		/// SetFocus to AutoCAD window.
		/// </summary>
		/// <param name="hWnd">Handle of AutoCAD window.</param>
		/// <returns>Nonzero if successful.</returns>
		[DllImport("user32.dll", CharSet = CharSet.Auto, ExactSpelling = true)]
		public static extern IntPtr SetFocus(HandleRef hWnd);

		/// <summary>
		/// Raised when the ability to execute a command changes.
		/// </summary>
		public event EventHandler CanExecuteChanged;


		/// <summary>
		/// Constructor.
		/// </summary>
		public Commands()
		{
			// Registering this instance as the ribbon's command handler is what sends clicks on
			// ribbon items that lack a handler of their own to Execute below, so this must run
			// before any Acrobat button is clicked.
			ComponentManager.CommandHandler = this;
		}


		/// <summary>
		/// PDFMaker for AutoCAD signals Initialize method of Commands to perform initialization job for it.
		/// </summary>
		public void Initialize()
		{
			try
			{
				// Ribbon Dictionary for AutoCAD
				Uri url = new Uri("/PDFMAcadRibbon;component/RibbonDictionary.9.00.xaml", UriKind.Relative);
				// If the resource does not load as a ResourceDictionary, ribbonDictionary stays
				// null and every image lookup in BribeTecCreate throws. The empty catch below
				// swallows that failure.
				ribbonDictionary = System.Windows.Application.LoadComponent(url) as ResourceDictionary;

				// Hook to AutoCAD shutdown event
				Application.BeginQuit += BribeTecBeginQuit;

				// Hook to AutoCAD event
				Application.SystemVariableChanged += AutoCAD_SystemVariableChanged;
				// Hook to the command event of each drawing, those open now and those opened later
				Application.DocumentManager.DocumentCreated += (sender, e) => e.Document.CommandEnded += Document_CommandEnded;
				foreach (Document document in Application.DocumentManager)
				{
					document.CommandEnded += Document_CommandEnded;
				}
			}
			catch
			{
			}
		}


		/// <summary>
		/// The system variable WSCURRENT is changed to Acrobat Tab.
		/// </summary>
		/// <param name="sender">The object calling this method.</param>
		/// <param name="e">Information about variable that changed.</param>
		private void AutoCAD_SystemVariableChanged(object sender, SystemVariableChangedEventArgs e)
		{
			try
			{
				// A change to WSCURRENT means the workspace changed, which can show, hide or
				// rebuild the ribbon. RibbonPaletteSet is null until a ribbon exists.
				if (e != null && e.Name.ToUpper() == "WSCURRENT" && RibbonServices.RibbonPaletteSet != null)
				{
					// Get AutoCAD ribbon control
					ribbonControl = RibbonServices.RibbonPaletteSet.RibbonControl;
					if (ribbonControl != null)
					{
						// Activate Acrobat tab
						if (ribbonControl.IsVisible == true)
						{
							// While the ribbon is visible the older toolbar is hidden, and it is
							// shown again when the ribbon is hidden. The trailing space ends the
							// command as Enter would, and the command is queued rather than run at
							// once.
							Application.DocumentManager.MdiActiveDocument.SendStringToExecute("-TOOLBAR \"Acrobat PDFMaker\" HIDE ", true, false, false);
							RibbonTab tabAcrobat = ribbonControl.FindTab("Acrobat");
							// Building only when the tab or its Create PDF panel is missing keeps
							// repeated workspace switches from stacking duplicate panels. A tab
							// that exists without that panel is completed rather than replaced.
							if (tabAcrobat == null || tabAcrobat.FindPanel(createpdfPanelId) == null)
							{
								// Create Acrobat tab
								BribeTecCreate(tabAcrobat);
							}
						}
						else
						{
							Application.DocumentManager.MdiActiveDocument.SendStringToExecute("-TOOLBAR \"Acrobat PDFMaker\" SHOW ", true, false, false);
						}
					}
				}
			}
			catch
			{
			}
		}


		/// <summary>
		/// The Ribbon command was entered.
		/// </summary>
		/// <param name="sender">The object calling this method.</param>
		/// <param name="e">Information about command that ended.</param>
		private void Document_CommandEnded(object sender, CommandEventArgs e)
		{
			try
			{
				// GlobalCommandName is the untranslated command name, so this test holds in
				// localized AutoCAD too.
				if (e != null && e.GlobalCommandName.ToUpper() == "RIBBON")
				{
					// Get AutoCAD ribbon control
					ribbonControl = RibbonServices.RibbonPaletteSet.RibbonControl;
					if (ribbonControl != null)
					{
						// Activate Acrobat tab
						RibbonTab tabAcrobat = ribbonControl.FindTab("Acrobat");
						if (tabAcrobat == null || tabAcrobat.FindPanel(createpdfPanelId) == null)
						{
							// Create Acrobat tab
							BribeTecCreate(tabAcrobat);
						}
					}
				}
			}
			catch
			{
			}
		}


		/// <summary>
		/// AutoCAD is closing.
		/// </summary>
		/// <param name="sender">The object calling this method.</param>
		/// <param name="e">Information about AutoCAD termination.</param>
		private void BribeTecBeginQuit(object sender, EventArgs e)
		{
			try
			{
				// Remove Acrobat tab
				if (ribbonControl != null)
				{
					// Removing the tab at quit keeps it out of the ribbon state that AutoCAD holds
					// while closing.
					RibbonTab tabAcrobat = ribbonControl.FindTab("Acrobat");
					if (tabAcrobat != null)
					{
						ribbonControl.Tabs.Remove(tabAcrobat);
						tabAcrobat = null;
					}
				}
			}
			catch
			{
			}
		}


		/// <summary>
		/// Release AutoCAD ribbon resources before loader unloads Commands.
		/// </summary>
		public void Terminate()
		{
			// Only the two application-level hooks are removed here.
			try
			{
				// Unhook event
				Application.SystemVariableChanged -= AutoCAD_SystemVariableChanged;

				// Unhook to AutoCAD shutdown event
				Application.BeginQuit -= BribeTecBeginQuit;
			}
			catch
			{
			}
		}


		#region Methods

		/// <summary>
		/// Runs the Create PDF command.
		/// </summary>
		private static void OnCreatePDF(object sender, RoutedEventArgs e)
		{
			Application.DocumentManager.MdiActiveDocument.SendStringToExecute("PDF ", true, false, false);
		}

		/// <summary>
		/// Runs the Create PDF and E-mail command.
		/// </summary>
		private static void OnCreatePDFAndEMail(object sender, RoutedEventArgs e)
		{
			Application.DocumentManager.MdiActiveDocument.SendStringToExecute("PDFMAIL ", true, false, false);
		}

		/// <summary>
		/// Runs the Create PDF and Review command.
		/// </summary>
		private static void OnCreatePDFAndReview(object sender, RoutedEventArgs e)
		{
			Application.DocumentManager.MdiActiveDocument.SendStringToExecute("PDFREVIEW ", true, false, false);
		}

		/// <summary>
		/// Runs the Batch Conversion command.
		/// </summary>
		private static void OnBatchConversion(object sender, RoutedEventArgs e)
		{
			Application.DocumentManager.MdiActiveDocument.SendStringToExecute("PDFBATCH ", true, false, false);
		}

		/// <summary>
		/// Runs the Conversion Settings command.
		/// </summary>
		private static void OnConversionSettings(object sender, RoutedEventArgs e)
		{
			Application.DocumentManager.MdiActiveDocument.SendStringToExecute("PDFSETTINGS ", true, false, false);
		}

		/// <summary>
		/// Creates the Acrobat tab and its panels, or completes an existing Acrobat tab.
		/// </summary>
		/// <param name="tabAcrobat">Existing Acrobat tab, or null to create a new one.</param>
		public static void BribeTecCreate(RibbonTab tabAcrobat)
		{
			// The strings object is fetched again on each build, so captions follow the current
			// PDFMaker resources.
			strings = (new WordClass()).Strings() as PDFMakerStrings;

			RibbonButton CreatePDFRibbonButton = new RibbonButton();
			CreatePDFRibbonButton.Text = strings.Get(PDFMakerStringID.ID_CREATE_PDF_NIB);
			CreatePDFRibbonButton.Image = ribbonDictionary["CreatePDFImage"] as BitmapImage;
			CreatePDFRibbonButton.Orientation = Orientation.Vertical;
			CreatePDFRibbonButton.Size = RibbonItemSize.Large;
			CreatePDFRibbonButton.ShowText = true;
			// The other large buttons copy this Height, so changing it here resizes all of them.
			CreatePDFRibbonButton.Height = 1.0;
			CreatePDFRibbonButton.Width = 1.0;
			CreatePDFRibbonButton.ToolTip = strings.Get(PDFMakerStringID.ID_CREATE_PDF_TOOLTIP);
			// Size is Large, so the large slot needs the same bitmap as Image.
			CreatePDFRibbonButton.LargeImage = CreatePDFRibbonButton.Image;
			CreatePDFRibbonButton.KeyTip = strings.Get(PDFMakerStringID.ID_CREATEPDF_KEYTIP);

			RibbonButton CreatePDFAndEMailRibbonButton = new RibbonButton();
			CreatePDFAndEMailRibbonButton.Text = strings.Get(PDFMakerStringID.ID_CREATE_PDFMAIL_NIB);
			CreatePDFAndEMailRibbonButton.Image = ribbonDictionary["CreatePDFAndMailImage"] as BitmapImage;
			CreatePDFAndEMailRibbonButton.Orientation = Orientation.Vertical;
			CreatePDFAndEMailRibbonButton.Size = RibbonItemSize.Large;
			CreatePDFAndEMailRibbonButton.Height = CreatePDFRibbonButton.Height;
			CreatePDFAndEMailRibbonButton.ShowText = true;
			CreatePDFAndEMailRibbonButton.ToolTip = strings.Get(PDFMakerStringID.ID_CREATEPDFANDMAIL_TOOLTIP);
			CreatePDFAndEMailRibbonButton.LargeImage = CreatePDFAndEMailRibbonButton.Image;
			CreatePDFAndEMailRibbonButton.KeyTip = strings.Get(PDFMakerStringID.ID_CREATEPDFANDMAIL_KEYTIP);

			RibbonButton ConversionSettingsRibbonButton = new RibbonButton();
			ConversionSettingsRibbonButton.Text = strings.Get(PDFMakerStringID.ID_CONVERTSETTINGS_NIB);
			ConversionSettingsRibbonButton.Image = ribbonDictionary["PreferencesImage"] as BitmapImage;
			ConversionSettingsRibbonButton.Orientation = Orientation.Vertical;
			ConversionSettingsRibbonButton.Size = RibbonItemSize.Large;
			ConversionSettingsRibbonButton.Height = CreatePDFRibbonButton.Height;
			ConversionSettingsRibbonButton.ShowText = true;
			ConversionSettingsRibbonButton.ToolTip = strings.Get(PDFMakerStringID.ID_CONVERTSETTINGS_TOOLTIP);
			ConversionSettingsRibbonButton.LargeImage = ConversionSettingsRibbonButton.Image;
			ConversionSettingsRibbonButton.KeyTip = strings.Get(PDFMakerStringID.ID_CONVERTSETTINGS_KEYTIP);

			RibbonRowPanel createPDFRowPanel = new RibbonRowPanel();
			createPDFRowPanel.Items.Add(CreatePDFRibbonButton);
			createPDFRowPanel.Items.Add(CreatePDFAndEMailRibbonButton);
			createPDFRowPanel.Items.Add(ConversionSettingsRibbonButton);
			RibbonPanelSource createPDFPanelSource = new RibbonPanelSource();
			createPDFPanelSource.Id = createpdfPanelId;
			createPDFPanelSource.Title = strings.Get(PDFMakerStringID.ID_CREATEPDF_NIB);
			createPDFPanelSource.Items.Add(createPDFRowPanel);
			RibbonPanel createPDFPanel = new RibbonPanel();
			createPDFPanel.Source = createPDFPanelSource;

			RibbonButton CreateReviewRibbonButton = new RibbonButton();
			CreateReviewRibbonButton.Text = strings.Get(PDFMakerStringID.ID_CREATE_REVIEW_NIB);
			CreateReviewRibbonButton.Image = ribbonDictionary["CreateReviewImage"] as BitmapImage;
			CreateReviewRibbonButton.Orientation = Orientation.Vertical;
			CreateReviewRibbonButton.Size = RibbonItemSize.Large;
			CreateReviewRibbonButton.Height = CreatePDFRibbonButton.Height;
			CreateReviewRibbonButton.ShowText = true;
			CreateReviewRibbonButton.ToolTip = strings.Get(PDFMakerStringID.ID_CREATE_REVIEW_TOOLTIP);
			CreateReviewRibbonButton.LargeImage = CreateReviewRibbonButton.Image;
			CreateReviewRibbonButton.KeyTip = strings.Get(PDFMakerStringID.ID_CREATEPDFREVIEW_KEYTIP);

			RibbonPanel reviewPanel = null;
			RibbonPanelSource reviewPanelSourceToAddReview;
			bool addReviewPanel = false;

			if (tabAcrobat != null)
			{
				reviewPanel = tabAcrobat.FindPanel(reviewPanelId);
			}

			// An existing review panel is already in the tab, so addReviewPanel stays false and
			// the panel is not added a second time.
			if (reviewPanel != null)
			{
				// Review panel exists
				reviewPanelSourceToAddReview = reviewPanel.Source;

				// Insert the new Review button as first one in the review panel
				RibbonRowPanel reviewRowPanel = reviewPanelSourceToAddReview.Items[0] as RibbonRowPanel;

				reviewRowPanel.Items.Insert(0, CreateReviewRibbonButton);
			}
			else
			{
				addReviewPanel = true;

				// Create Review panel
				reviewPanelSourceToAddReview = new RibbonPanelSource();
				reviewPanelSourceToAddReview.Id = reviewPanelId;
				reviewPanelSourceToAddReview.Title = strings.Get(PDFMakerStringID.ID_REVIEW_COMMENT_TITLE);

				// Add Review button
				RibbonRowPanel reviewRowPanel = new RibbonRowPanel();
				reviewRowPanel.Items.Add(CreateReviewRibbonButton);
				reviewPanelSourceToAddReview.Items.Add(reviewRowPanel);

				// First panel
				reviewPanel = new RibbonPanel();
				reviewPanel.Source = reviewPanelSourceToAddReview;
			}


			#region Batch conversion button

			RibbonButton batchconversionRibbonButton = new RibbonButton();
			batchconversionRibbonButton.Text = strings.Get(PDFMakerStringID.ID_BATCH_CONVERSION_NIB);
			batchconversionRibbonButton.Image = ribbonDictionary["BatchImage"] as BitmapImage;
			batchconversionRibbonButton.Orientation = Orientation.Vertical;
			batchconversionRibbonButton.Size = RibbonItemSize.Large;
			batchconversionRibbonButton.Height = CreatePDFRibbonButton.Height;
			batchconversionRibbonButton.ShowText = true;
			batchconversionRibbonButton.ToolTip = strings.Get(PDFMakerStringID.ID_BATCH_CONVERSION_TOOLTIP);
			batchconversionRibbonButton.LargeImage = batchconversionRibbonButton.Image;
			batchconversionRibbonButton.KeyTip = strings.Get(PDFMakerStringID.ID_BATCHCONVERSION_KEYTIP);

			// This panel gets no Id, so FindPanel cannot locate it later.
			RibbonPanelSource batchPanelSource = new RibbonPanelSource();
			batchPanelSource.Title = strings.Get(PDFMakerStringID.ID_BATCH_CONVERSION_TITLE);
			RibbonRowPanel batchPanelItems = new RibbonRowPanel();
			batchPanelItems.Items.Add(batchconversionRibbonButton);
			batchPanelSource.Items.Add(batchPanelItems);
			RibbonPanel batchPanel = new RibbonPanel();
			batchPanel.Source = batchPanelSource;

			#endregion

			if (tabAcrobat == null)
			{
				// Create Acrobat tab
				tabAcrobat = new RibbonTab();
				tabAcrobat.Title = strings.Get(PDFMakerStringID.ID_ACROBAT_TITLE);
				tabAcrobat.Id = "Acrobat";
				tabAcrobat.IsContextualTab = false;
				tabAcrobat.KeyTip = strings.Get(PDFMakerStringID.ID_ACROBAT_KEYTIP);

				// ribbonControl must already be set by one of the event handlers; BribeTecCreate
				// does not fetch it, and the tab is added only when it is newly made.
				ribbonControl.Tabs.Add(tabAcrobat);
			}

			// Adding Review and Comment panel
			if (addReviewPanel == true)
			{
				tabAcrobat.Panels.Add(reviewPanel);
			}

			// Adding Create PDF panel
			tabAcrobat.Panels.Insert(0, createPDFPanel);

			// Adding batch panel
			tabAcrobat.Panels.Add(batchPanel);

			// The RIBBON command path does not hide the toolbar itself, so every build also hides
			// it here.
			Application.DocumentManager.MdiActiveDocument.SendStringToExecute("-TOOLBAR \"Acrobat PDFMaker\" HIDE ", true, false, false);
		}


		/// <summary>
		/// Test to see if a RibbonCommandItem can be executed
		/// </summary>
		public bool CanExecute(object parameter)
		{
			// Every routed command is always allowed, and CanExecuteChanged is never raised.
			return true;
		}

		/// <summary>
		/// Routes to appropriate commands in PDFMaker for AutoCAD
		/// </summary>
		public void Execute(object parameter)
		{
			// Keyboard focus is moved from the ribbon back to the main window before a command is
			// queued.
			SetFocus(new HandleRef(null, Application.MainWindow.Handle));
			RibbonButton button = parameter as RibbonButton;
			if (button != null)
			{
				PDFMakerStrings strings = (new WordClass()).Strings() as PDFMakerStrings;
				// The five Acrobat buttons carry no Id, so they are matched by caption; each
				// comparison must use the same string ID that BribeTecCreate used for that button's
				// Text. If two of these strings are ever equal, the first matching branch wins.
				if (button.Text == strings.Get(PDFMakerStringID.ID_CREATE_PDF_NIB))
				{
					Application.DocumentManager.MdiActiveDocument.SendStringToExecute("PDF ", true, false, false);
				}
				else if (button.Text == strings.Get(PDFMakerStringID.ID_CREATE_PDFMAIL_NIB))
				{
					Application.DocumentManager.MdiActiveDocument.SendStringToExecute("PDFMAIL ", true, false, false);
				}
				else if (button.Text == strings.Get(PDFMakerStringID.ID_CREATE_REVIEW_NIB))
				{
					Application.DocumentManager.MdiActiveDocument.SendStringToExecute("PDFREVIEW ", true, false, false);
				}
				else if (button.Text == strings.Get(PDFMakerStringID.ID_BATCH_CONVERSION_NIB))
				{
					Application.DocumentManager.MdiActiveDocument.SendStringToExecute("PDFBATCH ", true, false, false);
				}
				else if (button.Text == strings.Get(PDFMakerStringID.ID_CONVERTSETTINGS_NIB))
				{
					Application.DocumentManager.MdiActiveDocument.SendStringToExecute("PDFSETTINGS ", true, false, false);
				}
				else
				{
					// Comment buttons are matched by Id instead of caption; a button whose Id is
					// not listed here does nothing.
					switch (button.Id)
					{
						case importCommentsButtonId:
							// The leading underscore makes AutoCAD take the option name in its
							// global form, so the same string works in localized AutoCAD.
							Application.DocumentManager.MdiActiveDocument.SendStringToExecute("PDFIC _F ", true, false, false);
							break;

						case showhideCommentsButtonId:
							Application.DocumentManager.MdiActiveDocument.SendStringToExecute("PDFICHIDE _F ", true, false, false);
							break;

						case deleteallCommentsButtonId:
							Application.DocumentManager.MdiActiveDocument.SendStringToExecute("PDFICDEL _A ", true, false, false);
							break;

						case deletevisibleCommentsButtonId:
							Application.DocumentManager.MdiActiveDocument.SendStringToExecute("PDFICDEL _V ", true, false, false);
							break;

						case openpopupsCommentsButtonId:
							Application.DocumentManager.MdiActiveDocument.SendStringToExecute("PDFICOPEN _A ", true, false, false);
							break;

						case closepopupsCommentsButtonId:
							Application.DocumentManager.MdiActiveDocument.SendStringToExecute("PDFICCLOSE _A ", true, false, false);
							break;

						case instructionsCommentsButtonId:
							Application.DocumentManager.MdiActiveDocument.SendStringToExecute("PDFSHOWINS ", true, false, false);
							break;
					}
				}
			}
		}
		#endregion Methods

	}
}
