/*
 * Supplies a modal property-grid editor for LocalizedStringList values. It hands the list to a
 * lazily created dialog that is reused on later edits, and it returns the same object, so any
 * changes are made in place.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.ComponentModel;

namespace ProcessMapEditor.Data.Design
{
	public class LocalizedStringListEditor : UITypeEditor
	{
		private LocalizedStringListEditorForm _editorForm;
		private LocalizedStringListEditorForm EditorForm
		{
			get
			{
				if (_editorForm == null)
				{
					_editorForm = new LocalizedStringListEditorForm();
				}
				return _editorForm;
			}
		}

		public LocalizedStringListEditor()
		{
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// Without a provider or an IWindowsFormsEditorService, no dialog is shown and the
			// value is returned unchanged.
			if (provider != null)
			{
				IWindowsFormsEditorService editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
				if (editorService == null)
				{
					return value;
				}

				// A value that is not a LocalizedStringList reaches the form as null.
				EditorForm.List = value as LocalizedStringList;

				EditorForm.ShowDialog();
			}

			return value;
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}
	}
}
