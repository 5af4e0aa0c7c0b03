using System;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;

namespace Se.AlteTec.Windows.Forms.Design
{
	/// <summary>
	/// An editor to put into a UITypeEditor attribute
	/// </summary>
	public class PropertyGridEditor : UITypeEditor
	{
		private PropertyGridEditorForm _editorForm;

		/// <summary>
		/// Default constructor
		/// </summary>
		public PropertyGridEditor()
		{
		}

		/// <summary>
		/// The form to show value from.
		/// </summary>
		private PropertyGridEditorForm EditorForm
		{
			get
			{
				// One form is created lazily and reused for each edit made by this editor
				// instance.
				if(_editorForm == null)
				{
					_editorForm = new PropertyGridEditorForm();
				}
				return _editorForm;
			}
		}

		/// <summary>
		/// Gets the property value.
		/// </summary>
		/// <param name="context">Context</param>
		/// <param name="provider">Provider</param>
		/// <param name="value">Value</param>
		/// <returns>The value</returns>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) 
		{
			if (provider != null)
			{
				IWindowsFormsEditorService svc = 
					(IWindowsFormsEditorService)provider.GetService(
					typeof(IWindowsFormsEditorService));
				if (svc == null) 
				{
					return value;
				}
				// The form receives the value, but the original value is always returned, so edits
				// in the dialog do not replace the property value here.
				EditorForm.Value = value;
				EditorForm.ShowDialog();
			}
			return value;
		}

		/// <summary>
		/// Applys the Modal effect
		/// </summary>
		/// <param name="context">Context</param>
		/// <returns>Modal</returns>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) 
		{
			// Modal makes the property grid show an ellipsis button that calls EditValue.
			return UITypeEditorEditStyle.Modal;
		}					
	}
}
