using System;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;

namespace ProcessMapEditor.Data.Design 
{
    /// <summary>
    /// A visual type editor that pops up a selector form for <see cref="ProcessMapSvgInfo"/>.
    /// </summary>
    public class ProcessMapSvgInfoEditor : UITypeEditor 
	{
		/// <summary>
		/// This is the form that is used for the modal editor.
		/// </summary>
		private ProcessMapSvgInfoEditorForm _editorForm = null;

		/// <summary>
		/// The form that is popped up to edit the SvgInfo of a ProcessMapItem.
		/// </summary>
		private ProcessMapSvgInfoEditorForm EditorForm
		{
			get
			{
				// The form is created once per editor and reused for every dialog.
				if (this._editorForm == null)
				{
					this._editorForm = new ProcessMapSvgInfoEditorForm();
				}
				return this._editorForm;
			}
		}

		public override object EditValue(ITypeDescriptorContext context,
			IServiceProvider provider, object value) 
		{
			if (provider != null) 
			{
				IWindowsFormsEditorService svc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
				// Without the editor service no dialog can be shown, so the value is returned
				// unchanged.
				if (svc == null) 
				{
					return value;
				}

				ProcessMapSvgInfo instance = value as ProcessMapSvgInfo;

				// reset the instance in the editor form
				this.EditorForm.SelectedImageName = instance == null ? null : instance.ImageName;

				if (this.EditorForm.ShowDialog() == DialogResult.OK) 
				{
					// Only OK replaces the value, with a new info object for the chosen name, or
					// null if none was chosen. Cancel keeps the original.
					value = this.EditorForm.SelectedImageName == null ? null : new ProcessMapSvgInfo(this.EditorForm.SelectedImageName);
				}
			}
			
			return value;
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) 
		{
			// Use a modal dialog for the editor
			return UITypeEditorEditStyle.Modal;
		}
	}
}
