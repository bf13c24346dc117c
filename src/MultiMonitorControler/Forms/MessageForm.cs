/*
 * Shows a fixed-size message window, not modally, over the owner given to the constructor.
 * FormShow and FormHide set a state flag for the length of the Show or Hide call and clear it in
 * finally. As a result, getFormState is true only while one of those calls is running. Both
 * methods swallow exceptions and return true.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace MultiMonitorControler.Forms
{
    public partial class MessageForm : Form
    {
        /// <summary>
        /// Kept for FormShow, which passes it to Show so that each showing sets this owner.
        /// </summary>
        private IWin32Window saveOwner = null;
        private bool bFormState = false;
        private bool setFormState { set { bFormState = value; } }

        public MessageForm(IWin32Window owner)
        {
            InitializeComponent();
            saveOwner = owner;
        }
        public bool getFormState { get { return bFormState; } }
        public string Message { set { label1.Text = value; } }

        #region Functions

        /// <summary>
        /// An empty title or message leaves the current text in place, so either one can be changed
        /// alone.
        /// </summary>
        public void MessageInit(string title, string msg)
        {
            if (0 < title.Length)
            {
                this.Text = title;
            }
            if (0 < msg.Length)
            {
                this.label1.Text = msg;
            }
        }
        public bool FormShow()
        {
            this.setFormState = true;
            try
            {
                try
                {
                    // Exceptions from Show are dropped without a trace, and the method reports
                    // true either way.
                    this.Show(this.saveOwner);
                }
                catch { } 
            }
            finally
            {
                this.setFormState = false;
            }
            return true;
        }
        public bool FormHide()
        {
            this.setFormState = true;
            try
            {
                try
                {
                    Trace.WriteLine("TRACE: MessageForm::FormHide() Visible=false");
                    // Visible is cleared first and then Hide is called; any exception from either
                    // is only traced.
                    this.Visible = false;
                    this.Hide();
                    
                }
                catch {
                    Trace.WriteLine("CATCH: MessageForm::FormHide()");
                } 
            }
            finally
            {
                this.setFormState = false;
            }
            return true;
        }
        #endregion

        /// <summary>
        /// form load
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MessageForm_Load(object sender, EventArgs e)
        {


        }


        /// <summary>
        /// The user's close is refused while the form is visible, so the close box does nothing;
        /// its owner closing, the application exiting or Windows shutting down still close it.
        /// </summary>
        private void MessageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.Visible && (e.CloseReason == CloseReason.UserClosing))
            {
                e.Cancel = true;
            }
        }
    }
}
