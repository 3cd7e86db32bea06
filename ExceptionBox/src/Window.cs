/*
 * Builds a Windows Forms dialog that reports an exception with an icon, a window title, a short
 * message and a scrollable, read-only block of technical details. The constructor creates the
 * controls, stores its four arguments in fields, and calls Rebuild to push those fields into the
 * controls. It then wires the Close and Copy menu items. The public properties only change the
 * fields, and Rebuild runs only from the constructor, so setting a property afterwards does not
 * change what is shown.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Diagnostics;

namespace ExceptionBox
{
    public class Window : System.Windows.Forms.Form
    {
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.PictureBox ctlExceptionIcon;
        private System.Windows.Forms.Label lblMessage;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox ctlTechnicalInformation;
        private System.Windows.Forms.MenuItem menuItem1;
        private System.Windows.Forms.MenuItem menu_Copy;
        private System.Windows.Forms.MenuItem menu_Close;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        private System.Windows.Forms.MenuItem menu_Terminate;
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menu_Copy = new System.Windows.Forms.MenuItem();
            this.menu_Close = new System.Windows.Forms.MenuItem();
            this.ctlExceptionIcon = new System.Windows.Forms.PictureBox();
            this.lblMessage = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.ctlTechnicalInformation = new System.Windows.Forms.TextBox();
            this.menu_Terminate = new System.Windows.Forms.MenuItem();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.menuItem1);
            this.mainMenu1.MenuItems.Add(this.menu_Close);
            // 
            // menuItem1
            // 
            this.menuItem1.MenuItems.Add(this.menu_Copy);
            this.menuItem1.MenuItems.Add(this.menu_Terminate);
            this.menuItem1.Text = "Options";
            // 
            // menu_Copy
            // 
            this.menu_Copy.Text = "Copy Technical Information";
            // 
            // menu_Close
            // 
            this.menu_Close.Text = "Close";
            // 
            // ctlExceptionIcon
            // 
            this.ctlExceptionIcon.Location = new System.Drawing.Point(3, 4);
            this.ctlExceptionIcon.Name = "ctlExceptionIcon";
            this.ctlExceptionIcon.Size = new System.Drawing.Size(32, 32);
            this.ctlExceptionIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // lblMessage
            // 
            this.lblMessage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)
                    );
            this.lblMessage.Location = new System.Drawing.Point(41, 4);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(196, 55);
            this.lblMessage.Text = "Message";
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.label2.Location = new System.Drawing.Point(3, 59);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(153, 16);
            this.label2.Text = "Technical Information:";
            // 
            // ctlTechnicalInformation
            // 
            this.ctlTechnicalInformation.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)
                    ));
            this.ctlTechnicalInformation.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.ctlTechnicalInformation.Font = new System.Drawing.Font("Courier New", 8F, System.Drawing.FontStyle.Regular);
            this.ctlTechnicalInformation.Location = new System.Drawing.Point(3, 78);
            this.ctlTechnicalInformation.Multiline = true;
            this.ctlTechnicalInformation.Name = "ctlTechnicalInformation";
            this.ctlTechnicalInformation.ReadOnly = true;
            this.ctlTechnicalInformation.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.ctlTechnicalInformation.Size = new System.Drawing.Size(234, 187);
            this.ctlTechnicalInformation.TabIndex = 3;
            // 
            // menu_Terminate
            // 
            this.menu_Terminate.Text = "Terminate Application";
            this.menu_Terminate.Click += new System.EventHandler(this.menu_Terminate_Click);
            // 
            // Window
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.ctlTechnicalInformation);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.ctlExceptionIcon);
            this.Menu = this.mainMenu1;
            this.Name = "Window";
            this.Text = "Title";
            this.ResumeLayout( false );

        }	
        #endregion

        #region Members

        /// <summary>
        /// Nothing in this class assigns this, so Dispose skips it while it stays null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private string _title = string.Empty;
        private ExceptionIcons _ex_icon = ExceptionIcons.Check;
        private string _short_message = string.Empty;
        /// <summary>
        /// The constructor replaces these defaults. ExceptionObject must be non-null, because
        /// Rebuild reads its members without a check.
        /// </summary>
        private Exception _exception = new Exception();

        public Window( string Title, ExceptionIcons ExceptionIcon, string ShortMessage, Exception ExceptionObject )
        {
            // InitializeComponent must run first, since Rebuild writes into controls that only
            // exist after it.
            this.InitializeComponent();
            this.InitializeControls( Title, ExceptionIcon, ShortMessage, ExceptionObject );
            this.InitializeControlEvents();
        }

        private void InitializeControls( string Title, ExceptionIcons ExceptionIcon, string ShortMessage, Exception ExceptionObject )
        {
            _title = Title;
            _ex_icon = ExceptionIcon;
            _short_message = ShortMessage;
            _exception = ExceptionObject;

            Rebuild();
        }
        /// <summary>
        /// Terminate is wired inside InitializeComponent, while Close and Copy are wired here.
        /// </summary>
        private void InitializeControlEvents()
        {
            this.menu_Close.Click += new EventHandler( menu_Close_Click );
            this.menu_Copy.Click += new EventHandler( menu_Copy_Click );
        }

        private void menu_Copy_Click( object sender, EventArgs e )
        {
            // A clipboard failure is shown in a message box instead of escaping the click handler.
            try
            {
                Clipboard.SetDataObject( ctlTechnicalInformation.Text );
            }
            catch( Exception ex )
            {
                MessageBox.Show( ex.Message );
            }
        }

        private void menu_Terminate_Click( object sender, EventArgs e )
        {
            // Kill ends the process at once, so no FormClosing events or finally blocks run. Close
            // only closes this window.
            Process.GetCurrentProcess().Kill();
        }

        private void menu_Close_Click( object sender, EventArgs e )
        {
            this.Close();
        }

        /// <summary>
        /// Changing these values does not refresh the dialog, because Rebuild is private and is
        /// called only during construction.
        /// </summary>
        public string Title
        {
            get{ return _title;}
            set{ _title = value;}
        }
        public ExceptionIcons ExceptionIcon
        {
            get{ return _ex_icon;}
            set{ _ex_icon = value;}
        }
        public string ShortMessage
        {
            get{ return _short_message;}
            set{_short_message = value;}
        }
        public Exception ExceptionObject
        {
            get{ return _exception;}
            set{ _exception = value;}
        }

        private void Rebuild()
        {
            // An ExceptionIcons value outside these six leaves the picture box without an image.
            if( _ex_icon == ExceptionIcons.Check ) ctlExceptionIcon.Image = Properties.Resources.Check;
            else if( _ex_icon == ExceptionIcons.Exception ) ctlExceptionIcon.Image = Properties.Resources.Exception;
            else if( _ex_icon == ExceptionIcons.Exclamation ) ctlExceptionIcon.Image = Properties.Resources.Exclamation;
            else if( _ex_icon == ExceptionIcons.Information ) ctlExceptionIcon.Image = Properties.Resources.Information;
            else if( _ex_icon == ExceptionIcons.Question ) ctlExceptionIcon.Image = Properties.Resources.Question;
            else if( _ex_icon == ExceptionIcons.Stop ) ctlExceptionIcon.Image = Properties.Resources.Stop;
            
            this.Text = _title;
            // The short message appears twice: in this label and as the Additional Information
            // entry of the technical text.
            lblMessage.Text = _short_message;

            string final_message = string.Empty;

            // The verbatim string keeps its line breaks, so the text box shows this layout line by
            // line, with placeholders {0} to {4} filled below.
            final_message = @"Error Message:
================

{0}

Additional Information:
{1}

================

Program Location:

{2}

Inner Exception Object
----------------------
Error Message:
================

{3}

================

Program Location:
{4}
";
            // If there is no inner exception, both {3} and {4} read "Nothing". A null StackTrace
            // on an exception that was never thrown formats as an empty string.
            final_message = string.Format( final_message,
                _exception.Message,
                _short_message,
                _exception.StackTrace,
                _exception.InnerException != null ? _exception.InnerException.Message : "Nothing",
                _exception.InnerException != null ? _exception.InnerException.StackTrace : "Nothing"
                );

            ctlTechnicalInformation.Text = final_message;
        }
        #endregion
    }
}
