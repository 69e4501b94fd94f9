// Stand-in for DevExpress.XtraEditors (not served here): the editors that CredentialsDialog uses,
// built on plain Windows Forms controls, with only the members the dialog sets.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Controls
{
    public enum BorderStyles
    {
        Default,
        NoBorder
    }
}

namespace DevExpress.XtraEditors
{
    public class XtraForm : Form
    {
    }

    public class SimpleButton : Button
    {
    }

    /// <summary>
    /// A text box; Properties.PasswordChar masks what is typed.
    /// </summary>
    public class TextEdit : TextBox
    {
        public TextEdit()
        {
            Properties = new TextEditProperties(this);
        }

        public TextEditProperties Properties { get; private set; }
    }

    public class TextEditProperties : ISupportInitialize
    {
        private readonly TextEdit _owner;

        public TextEditProperties(TextEdit owner)
        {
            _owner = owner;
        }

        public char PasswordChar
        {
            get { return _owner.PasswordChar; }
            set { _owner.PasswordChar = value; }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    /// <summary>
    /// Shows EditValue as its image.
    /// </summary>
    public class PictureEdit : PictureBox
    {
        public PictureEdit()
        {
            Properties = new PictureEditProperties(this);
            SizeMode = PictureBoxSizeMode.Zoom;
        }

        public PictureEditProperties Properties { get; private set; }

        public object EditValue
        {
            get { return Image; }
            set { Image = value as Image; }
        }

        /// <summary>
        /// The picture has no tool tip of its own to show.
        /// </summary>
        public bool ShowToolTips { get; set; }
    }

    /// <summary>
    /// Keeps the settings while initializing and applies them to the picture at EndInit.
    /// </summary>
    public class PictureEditProperties : ISupportInitialize
    {
        private readonly PictureEdit _owner;

        public PictureEditProperties(PictureEdit owner)
        {
            _owner = owner;
            Appearance = new Appearance();
        }

        public bool AllowFocused { get; set; }
        public Appearance Appearance { get; private set; }
        public BorderStyles BorderStyle { get; set; }
        public bool ReadOnly { get; set; }
        public bool ShowMenu { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            _owner.TabStop = AllowFocused;
            _owner.BorderStyle = BorderStyle == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.Fixed3D;
            if (Appearance.Options.UseBackColor)
            {
                _owner.BackColor = Appearance.BackColor;
            }
            if (Appearance.Options.UseForeColor)
            {
                _owner.ForeColor = Appearance.ForeColor;
            }
        }
    }

    public class Appearance
    {
        public Appearance()
        {
            Options = new AppearanceOptions();
        }

        public Color BackColor { get; set; }
        public Color ForeColor { get; set; }
        public AppearanceOptions Options { get; private set; }
    }

    public class AppearanceOptions
    {
        public bool UseBackColor { get; set; }
        public bool UseForeColor { get; set; }
    }
}
