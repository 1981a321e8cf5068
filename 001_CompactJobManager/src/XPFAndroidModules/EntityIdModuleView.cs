/*
 * Builds a view that either lets the user type an entity identifier or shows one read-only, framed
 * by a title and back and forward toolbar buttons. SetIdentification switches between the two
 * panels and fills the visible one, GetIdentification reads the text box, and the two buttons
 * raise OnBack and OnForward.
 */
using System;
using System.Windows.Forms;
using ModuleLib.Modules;

namespace XPFAndroidModules
{
	public class EntityIdModuleView : ModuleViewBase, IEntityIdModuleView
	{
		private readonly Panel _pnEditable;
		private readonly Panel _pnReadOnly;

		private readonly TextBox _tbId = new TextBox();
		private readonly Label _lId = new Label();

		public EntityIdModuleView()
		{
			var lEntityId = new Label { Name = "lEntityId" };
			var lEnterEntityId = new Label { Name = "lEnterEntityId" };
			var lSelectedEntity = new Label { Name = "lSelectedEntity" };

			this._pnEditable = CompactUtilities.Utility.InitFieldPanel(lEnterEntityId, _tbId);
			this._pnReadOnly = CompactUtilities.Utility.InitDataPanel(lSelectedEntity, _lId, false);

			var content = new Xamarin.Forms.StackLayout();
			content.Children.Add(_pnReadOnly);
			content.Children.Add(_pnEditable);

			content.VerticalOptions = Xamarin.Forms.LayoutOptions.Center;

            // The lambdas read the events at click time, so handlers added after construction are
            // still invoked.
            var gridView = ViewHelper.GetClassicView(content, lEntityId, 
				ViewHelper.MakeBackBtn(() => OnBack()), 
				ViewHelper.MakeFwdBtn(() => OnForward()));

			SetView(gridView);

			RegisterTranslatableControls(lEntityId, lEnterEntityId, lSelectedEntity);
		}

		#region Implementation of IEntityIdModuleView

		public event Action OnForward;

		public event Action OnBack;

		/// <summary>
		/// Returns the text box contents in both modes; in read-only mode the displayed id is held
		/// in _lId instead.
		/// </summary>
		string IEntityIdModuleView.GetIdentification()
		{
			return _tbId.Text;
		}

		void IEntityIdModuleView.SetIdentification(string id, bool readOnly)
		{
			_pnEditable.Visible = !readOnly;
			_pnReadOnly.Visible = readOnly;

			if (readOnly) _lId.Text = id;
            else _tbId.Text = id;
		}
        #endregion
    }
}
