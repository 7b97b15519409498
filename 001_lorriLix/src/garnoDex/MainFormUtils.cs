using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace garnoDex
{
    /// <summary>
    /// Shared behaviour of the add-ins' dialogs: a click on the site logo, label or link opens the
    /// web site whose address is the link's text, and Escape closes the form (the form sets
    /// KeyPreview for it).
    /// </summary>
    public class MainFormUtils
    {
        private Form form;
        private LinkLabel linkLabelSite;

        public MainFormUtils(Form form_, PictureBox pictureBoxSite, Label labelSite, LinkLabel linkLabelSite_)
        {
            form = form_;
            linkLabelSite = linkLabelSite_;

            pictureBoxSite.Click += site_Click;
            labelSite.Click += site_Click;
            linkLabelSite.LinkClicked += site_Click;
            form.KeyDown += form_KeyDown;
        }

        public static void OpenWebsite(string address)
        {
            // Windows opens an address in the default browser; Mono on Linux needs xdg-open for it.
            if (Environment.OSVersion.Platform == PlatformID.Unix)
                Process.Start("xdg-open", address);
            else
                Process.Start(address);
        }

        private void site_Click(object sender, EventArgs e)
        {
            OpenWebsite(linkLabelSite.Text);
        }

        private void form_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape) form.Close();
        }
    }
}
