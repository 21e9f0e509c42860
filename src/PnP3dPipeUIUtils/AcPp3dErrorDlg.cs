/*
 * Defines a dialog that lists error messages in a grid and closes from its button. The caller sets
 * the title, label text, icon, column header and button caption after construction. The empty
 * PartUtils class holds no state.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.ProcessPower.PnP3dPipeUIUtils
{
    public class PartUtils
    {
        public PartUtils() { }
    }
}

public partial class AcPp3dErrorDlg : Form
{
    private DataGridView GridView;
    private Button BtnClose;
    private PictureBox IconPicBox;
    private Label LabelText;
    private Panel panel1;
    private DataGridViewTextBoxColumn Error;
    private System.ComponentModel.Container components;

    public AcPp3dErrorDlg()
    {
        InitializeComponent();
        //Remove the Form icon from the window.
        ShowIcon = false;

    }

    public void SetWindowTitle(string Title)
    {
        this.Text = Title;
    }

    public void SetText(string Text)
    {
        LabelText.Text = Text;
    }

    public void SetIcon(Image  img)
    {
        //sets the icon image in the window
        IconPicBox.Image = img;
    }

    /// <summary>
    /// The same string becomes both the column's Name and its visible header.
    /// </summary>
    public void SetGridColumnName(string Error)
    {
        this.Error.Name = Error;
        this.Error.HeaderText = Error;
    }

    public void SetButtonText(string Text)
    {
        this.BtnClose.Text = Text;
    }

    /// <summary>
    /// Each call appends one row whose first cell holds the message.
    /// </summary>
    public void AddErrorMessage(string ErrorMsg)
    {
        this.GridView.Rows.Add(ErrorMsg);
    }

    private void BtnClose_Click(object sender, EventArgs e)
    {
        this.Close();
    }

    /// <summary>
    /// Components are released only on the disposing path, and the finally block makes base
    /// disposal run even if that release throws.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            try
            {
                if (components != null)
                    components.Dispose();
            }
            finally
            {
                base.Dispose(true);
            }
        }
        else
        {
            base.Dispose(false);
        }
    }
}
