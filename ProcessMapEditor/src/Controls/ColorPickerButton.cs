using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Se.AlteTec.Windows.Forms;

namespace ProcessMapEditor.Controls {
	/// <summary>
	/// Summary description for ColorPickerButton.
	/// </summary>
	public class ColorPickerButton : UserControl {
		private System.Windows.Forms.Panel pnlSelectedColor;
		private System.Windows.Forms.Button btnSelectColor;
		private ColorPickerWell well;

		/// <summary>
		/// We'll cache the parent control in which the colorwell is displayed,
		/// so we draw it appropriately.
		/// </summary>
		private Control _containingControl;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private Color[] _availableColors;

		//we want only 1 colorPickerWell in a given container.  to help manage this a static (Shared in VB)
		//reference is maintained for the current user-activated color well.
		private static ColorPickerButton ActiveColorPicker;

		// the form's parent control - either a form, or some other containing control
		private Control ContainingControl {
			get {
				if (_containingControl == null) {
					Control c = this.Parent;
					// Walks up to the nearest Form or IOuterContainer; null when none is found,
					// and AddWell then shows nothing.
					while (c != null && !(c is Form) && !(c is IOuterContainer))
						c = c.Parent;
					// Cached on first use, so moving this control to another parent later keeps
					// the old container.
					_containingControl = c;
				}
				return _containingControl;
			}
		}

		[DefaultValue(null)]
		public Color[] AvailableColors {
			get {
				// Before the well exists this falls back to the field, which lets the designer set
				// colours ahead of InitializeComponent.
				return (this.well == null) ? _availableColors : this.well.AvailableColors;
			}
			set {
				if (this.well != null)
					this.well.AvailableColors = value;
				_availableColors = value;
			}
		}

		public string AutomaticButtonText {
			get {
				return well.AutomaticButtonText;
			}
			set {
				well.AutomaticButtonText = value;
			}
		}

		public Color SelectedColor {
			get {
				return well.SelectedColor;
			}
			set {
				well.SelectedColor = value;
				UpdateSelectedColor();
			}
		}

		public ColorPickerButton() : this(null) {}

		public ColorPickerButton(IContainer container) {
			if (container != null)
				container.Add(this);

			InitializeComponent();

			//Set our well's AvailableColors to the Control State we have.
			well.AvailableColors = _availableColors;

			// The designer adds the well as a child of this control; it is detached at once so it
			// only appears when the button is clicked.
			RemoveWell();

			UpdateSelectedColor();
		}

		#region Selection management

		private void UpdateSelectedColor() {
			pnlSelectedColor.BackColor = well.SelectedColor;
		}

		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing)
				if (components != null)
					components.Dispose();
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() 
		{
			this.pnlSelectedColor = new System.Windows.Forms.Panel();
			this.btnSelectColor = new System.Windows.Forms.Button();
			this.well = new Se.AlteTec.Windows.Forms.ColorPickerWell();
			this.SuspendLayout();
			// 
			// pnlSelectedColor
			// 
			this.pnlSelectedColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pnlSelectedColor.Location = new System.Drawing.Point(0, 0);
			this.pnlSelectedColor.Name = "pnlSelectedColor";
			this.pnlSelectedColor.Size = new System.Drawing.Size(20, 20);
			this.pnlSelectedColor.TabIndex = 30;
			// 
			// btnSelectColor
			// 
			this.btnSelectColor.AllowDrop = true;
			this.btnSelectColor.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnSelectColor.Location = new System.Drawing.Point(26, 0);
			this.btnSelectColor.Name = "btnSelectColor";
			this.btnSelectColor.Size = new System.Drawing.Size(25, 20);
			this.btnSelectColor.TabIndex = 31;
			this.btnSelectColor.Text = "...";
			this.btnSelectColor.Click += new System.EventHandler(this.btnSelectColor_Click);
			// 
			// well
			// 
			this.well.AllowDrop = true;
			this.well.AutomaticButtonText = "automatic";
			this.well.Location = new System.Drawing.Point(0, 0);
			this.well.Name = "well";
			this.well.SelectedColor = System.Drawing.Color.Empty;
			this.well.Size = new System.Drawing.Size(152, 31);
			this.well.TabIndex = 0;
			this.well.Visible = true;
			this.well.ColorSelected += new System.EventHandler(this.well_ColorSelected);
			// 
			// ColorPickerButton
			// 
			this.Controls.Add(this.btnSelectColor);
			this.Controls.Add(this.pnlSelectedColor);
			this.Controls.Add(this.well);
			this.Name = "ColorPickerButton";
			this.Size = new System.Drawing.Size(48, 20);
			this.Leave += new System.EventHandler(this.ColorPickerButton_Leave);
			this.ResumeLayout(false);

		}
		#endregion

		private void btnSelectColor_Click(object sender, EventArgs e) {
			// A parent on the well means the palette is open, so a second click closes it.
			if (this.well.Parent != null) {
				RemoveWell();
				return ;
			}
			AddWell();
		}

		private void well_ColorSelected(object sender, EventArgs e) {
			// Closes the palette before the events fire, so handlers see it already hidden and the
			// swatch already updated.
			RemoveWell();
			UpdateSelectedColor();

			// fire SelectedColorChanged
			OnSelectedColorChanged(e);

			// fire Click
			base.OnClick(e);
		}

		#region WinForms ColorPickerWell mods 

		// when displaying the well, we want to make sure we get a displayed color
		// NOTE: this way, we can allow only 1 enabled colorpickerwell on a given form/container, and
		// we get to remove them as soon as they're not visible
		private void AddWell() {
			// Only one palette may be open across all instances: the previously opened one is
			// closed before this one takes the static slot.
			if (ActiveColorPicker != null)
				ActiveColorPicker.RemoveWell();
			ActiveColorPicker = this;

			if (this.ContainingControl != null) {
				// NOTE: drawing in the containing control

				// determine position
				PositionWell();

				//add the well to the container
				this.ContainingControl.Controls.Add(this.well);
				
				// make sure it draws on top of everything else
				// (since top is 0)
				this.ContainingControl.Controls.SetChildIndex(this.well, 0);

				// make sure it's visible
				well.Visible = true;
			}

		}

		// NOTE: this method ensures that our well is removed from the Controls collection so that
		// it does NOT cause a disaster when trying to remove the well a second time. Typically,
		// the well will have been removed by whomever called AddWell last
		//if we remove the well from container, then we wont get mouse events sent to us
		private void RemoveWell() {
			// Guarded because the well may have been removed already by another picker's AddWell
			// or by Leave.
			if (well.Parent != null)
				well.Parent.Controls.Remove(well);
		}

		// simple function to position the ColorPickerWell appropriately: to the left of this control,
		// aligned with its bottom edge
		private void PositionWell() {
			// figure out the well's position
			if (ContainingControl != null) {
				// Screen point of the well's top-left corner, placing it to the left of this
				// control with bottoms aligned; e.g. a 152x31 well beside a 20-high control starts
				// 152 left and 11 up.
				Point posWell = this.PointToScreen(new Point(-well.Width, this.Height - well.Height));
				// Converted to the container's client coordinates, since the well becomes the
				// container's child.
				Point newPos = ContainingControl.PointToClient(posWell);
				well.Location = newPos;
			}
		}

		private void ColorPickerButton_Leave(object sender, System.EventArgs e) {
			// if they're leaving the control, they're not coming back :)
			RemoveWell();
		}

		#endregion

		#region Events

		public event EventHandler SelectedColorChanged;

		protected virtual void OnSelectedColorChanged(EventArgs e) {
			if (SelectedColorChanged != null)
				SelectedColorChanged(this, e);
		}
		#endregion
	}
}
