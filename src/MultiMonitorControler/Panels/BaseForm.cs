using System;
using System.Windows.Forms;

namespace MultiMonitorControler.Panels
{
    /// <summary>
    /// Base of the pages that PanelControler shows in the main window's panel. A page is a child
    /// form: initialization makes it borderless and not top level, so it can be added to a panel.
    /// </summary>
    public class BaseForm : Form
    {
        /// <summary>
        /// Set while the page is busy. PanelControler refuses a page switch or a refresh while any
        /// page has it set.
        /// </summary>
        protected bool bFormState;
        public bool getFormState { get { return this.bFormState; } }
        public bool setFormState { set { this.bFormState = value; } }
        protected bool bLoadState;
        public bool setLoadState { set { this.bLoadState = value; } }
        public bool StateCheckMode { get; set; }
        /// <summary>
        /// Writes Enabled only when the value changes.
        /// </summary>
        public bool setFormEnabled { set { if (this.Enabled != value) { this.Enabled = value; } } }

        /// <summary>
        /// Makes the form a page: not top level, no border, filling its parent.
        /// </summary>
        public void initialization(Form form)
        {
            form.TopLevel = false;
            form.FormBorderStyle = FormBorderStyle.None;
            form.Location = new System.Drawing.Point(0, 0);
            form.Dock = DockStyle.Fill;
            form.Visible = false;
        }

        /// <summary>
        /// Fills the page with current data. A page overrides it; the base shows nothing new.
        /// </summary>
        public virtual bool FormShow()
        {
            return true;
        }

        /// <summary>
        /// Called when another page is shown instead of this one.
        /// </summary>
        public bool FormHide()
        {
            this.bFormState = false;
            return true;
        }

        /// <summary>
        /// True when the page finds that one touch panel carries different monitor IDs.
        /// </summary>
        public virtual bool MissmatchMonitorID()
        {
            return false;
        }
    }
}
