/*
 * A small user control that pairs a color combo box with a preview panel and a caption label, laid
 * out in a two-column table. Picking a color paints the panel, refreshes the caption and raises
 * ColoreCambiato with the control's index and the chosen color. The caption depends on the view
 * mode: the free description, "Color" with a two-digit index, or the selected color's name. The
 * Vista, Desc and Indice setters, SetColor and the Load handler each call WriteDesc, so the label
 * follows every change.
 */
namespace LibM5Display {
    using System;
    using System.Diagnostics;
    using System.Drawing;
    using System.Windows.Forms;
    
    [Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
    public class usrcolor : System.Windows.Forms.UserControl {
        
        private System.ComponentModel.IContainer components;

        //UserControl eseguire l'override di Dispose per pulire l'elenco dei componenti.
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool disposing) {
            // base.Dispose sits in finally so the base cleanup still runs if disposing the
            // components throws.
            try {
                if (disposing && (this.components != null)) {
                    this.components.Dispose();
                }
            }
            finally {
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// The label spans both columns of row 0, with the combo in column 0 and the preview panel
        /// in column 1 of row 1; layout is suspended while the children are configured and resumed
        /// at the end.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent() {
            this.Panel1 = new System.Windows.Forms.Panel();
            this.TableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.Label1 = new System.Windows.Forms.Label();
            this.GColorComboBox1 = new LibM5Display.gColorComboBox();
            this.TableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();

            this.Panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Panel1.Location = new System.Drawing.Point(59, 21);
            this.Panel1.Name = "Panel1";
            this.Panel1.Size = new System.Drawing.Size(54, 45);
            this.Panel1.TabIndex = 4;

            this.TableLayoutPanel1.ColumnCount = 2;
            this.TableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 48.51485F));
            this.TableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 51.48515F));
            this.TableLayoutPanel1.Controls.Add(this.Label1, 0, 0);
            this.TableLayoutPanel1.Controls.Add(this.GColorComboBox1, 0, 1);
            this.TableLayoutPanel1.Controls.Add(this.Panel1, 1, 1);
            this.TableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.TableLayoutPanel1.Name = "TableLayoutPanel1";
            this.TableLayoutPanel1.RowCount = 2;
            this.TableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50.0F));
            this.TableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 51.0F));
            this.TableLayoutPanel1.Size = new System.Drawing.Size(116, 69);
            this.TableLayoutPanel1.TabIndex = 5;

            this.Label1.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.Label1.AutoSize = true;
            this.TableLayoutPanel1.SetColumnSpan(this.Label1, 2);
            this.Label1.Location = new System.Drawing.Point(34, 3);
            this.Label1.Name = "Label1";
            this.Label1.Size = new System.Drawing.Size(47, 11);
            this.Label1.TabIndex = 6;
            this.Label1.Text = "Label1";

            this.GColorComboBox1.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.GColorComboBox1.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.GColorComboBox1.DropDownHeight = 250;
            this.GColorComboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.GColorComboBox1.DropDownWidth = 150;
            this.GColorComboBox1.FormattingEnabled = true;
            this.GColorComboBox1.InitializeColor = false;
            this.GColorComboBox1.IntegralHeight = false;
            this.GColorComboBox1.Location = new System.Drawing.Point(7, 33);
            this.GColorComboBox1.MaxDropDownItems = 20;
            this.GColorComboBox1.Name = "GColorComboBox1";
            this.GColorComboBox1.Size = new System.Drawing.Size(42, 19);
            this.GColorComboBox1.TabIndex = 3;

            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.TableLayoutPanel1);
            this.Font = new System.Drawing.Font("Lucida Console", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "usrcolor";
            this.Size = new System.Drawing.Size(119, 89);
            this.TableLayoutPanel1.ResumeLayout(false);
            this.TableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }
        
        private System.Windows.Forms.Panel _Panel1;
        internal virtual System.Windows.Forms.Panel Panel1 {
            [System.Diagnostics.DebuggerNonUserCode()]
            get {
                return this._Panel1;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set {
                this._Panel1 = value;
            }
        }
        
        private LibM5Display.gColorComboBox _GColorComboBox1;
        
        internal virtual LibM5Display.gColorComboBox GColorComboBox1 {
            [System.Diagnostics.DebuggerNonUserCode()]
            get {
                return this._GColorComboBox1;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set {
                // The old combo's handler is unhooked before the swap and the new one hooked
                // after, so SelectedIndexChanged is wired to whichever combo is assigned,
                // including the one InitializeComponent creates.
                if ((this._GColorComboBox1 != null)) {
                    this._GColorComboBox1.SelectedIndexChanged -= this.GColorComboBox1_SelectedIndexChanged;
                }
                this._GColorComboBox1 = value;
                if ((this._GColorComboBox1 != null)) {
                    this._GColorComboBox1.SelectedIndexChanged += this.GColorComboBox1_SelectedIndexChanged;
                }
            }
        }
        
        private System.Windows.Forms.TableLayoutPanel _TableLayoutPanel1;
        internal virtual System.Windows.Forms.TableLayoutPanel TableLayoutPanel1 {
            [System.Diagnostics.DebuggerNonUserCode()]
            get {
                return this._TableLayoutPanel1;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set {
                this._TableLayoutPanel1 = value;
            }
        }
        
        private System.Windows.Forms.Label _Label1;
        internal virtual System.Windows.Forms.Label Label1 {
            [System.Diagnostics.DebuggerNonUserCode()]
            get {
                return this._Label1;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set {
                this._Label1 = value;
            }
        }

        public event ColoreCambiatoEventHandler ColoreCambiato {
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add {
                // The add and remove accessors are Synchronized, so concurrent subscribe and
                // unsubscribe calls cannot lose a delegate while combining or removing.
                this.ColoreCambiatoEvent = ((ColoreCambiatoEventHandler)(System.Delegate.Combine(this.ColoreCambiatoEvent, value)));
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove {
                this.ColoreCambiatoEvent = ((ColoreCambiatoEventHandler)(System.Delegate.Remove(this.ColoreCambiatoEvent, value)));
            }
        }
        
        public void WriteDesc() {
            try {
                // Example: with ColorIndex and _indice 7 the label reads "Color 07"; an index of
                // 123 keeps all three digits. Any exception is swallowed and leaves the label as
                // it was.
                switch (this._vista) {
                    case enumView.Desc:
                        this.Label1.Text = this._desc;
                        break;
                    case enumView.ColorIndex:
                        this.Label1.Text = ("Color " 
                                    + Microsoft.VisualBasic.Strings.Format(this._indice, "00"));
                        break;
                    case enumView.ColorName:
                        // The name comes from the combo's current selection, so this view only
                        // changes when the selection or a setter triggers a refresh.
                        this.Label1.Text = this.GColorComboBox1.SelectedColor.Name;
                        break;
                }
            }
            catch (System.Exception ex) {
            }
        }

        // Definizione degli enum e degli eventi necessari alla gestione del colore
        public enum enumView {
            Desc,
            ColorIndex,
            ColorName,
        }
        

        //Dichiarazione evento
        public delegate void ColoreCambiatoEventHandler(int i, System.Drawing.Color c);
        
        /// <summary>
        /// Backing delegate for ColoreCambiato; it stays null until someone subscribes.
        /// </summary>
        private ColoreCambiatoEventHandler ColoreCambiatoEvent;

        /// <summary>
        /// Starts at -1 until Indice is set; the value is passed unchanged as the first argument of
        /// ColoreCambiato.
        /// </summary>
        private int _indice;

        private usrcolor.enumView _vista;

        private string _desc;
        /// <summary>
        /// The defaults show the ColorIndex view with an index of -1 and an empty description until
        /// the caller sets them; Load is hooked so the caption is written again once the control is
        /// loaded.
        /// </summary>
        public usrcolor() {
            this.Load += new System.EventHandler(this.usrcolor_Load);
            this._indice = -1;
            this._vista = usrcolor.enumView.ColorIndex;
            this._desc = "";
            this.InitializeComponent();
        }
        
        public enumView Vista {
            get {
                return this._vista;
            }
            set {
                this._vista = value;
                this.WriteDesc();
            }
        }
        
        public string Desc {
            get {
                return this._desc;
            }
            set {
                this._desc = value;
                this.WriteDesc();
            }
        }
        
        // Load
        private void usrcolor_Load(object sender, System.EventArgs e) {
            // Docking is applied at Load, so the table, sized 116 by 69 in the designer, then
            // grows and shrinks with the control.
            this.TableLayoutPanel1.Dock = DockStyle.Fill;
            this.WriteDesc();
        }
        
        // Indice
        public int Indice {
            get {
                return this._indice;
            }
            set {
                this._indice = value;
                this.WriteDesc();
            }
        }
        
        // Set Color
        public void SetColor(System.Drawing.Color c) {
            try {
                // Errors from assigning the color are swallowed, which skips the caption refresh.
                this.GColorComboBox1.SelectedColor = c;
                this.WriteDesc();
            }
            catch (System.Exception ex) {
            }
        }
        
        // Cambiato indice combo
        private void GColorComboBox1_SelectedIndexChanged(object sender, System.EventArgs e) {
            try {
                // The panel shows the picked color before the caption is rewritten and subscribers
                // are told.
                this.Panel1.BackColor = this.GColorComboBox1.SelectedColor;
                this.WriteDesc();
                // The delegate is copied to a local first so a handler removed between the null
                // check and the call cannot leave a null to invoke.
                ColoreCambiatoEventHandler handler = this.ColoreCambiatoEvent;
                if (handler != null) {
                    handler(this._indice, this.GColorComboBox1.SelectedColor);
                }
            }
            catch (System.Exception ex) {
            }
        }
    }
}
