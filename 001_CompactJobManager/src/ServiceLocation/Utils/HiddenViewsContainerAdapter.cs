/*
 * Adapts a generic view container so that each view added through it is made invisible first and
 * then added to the container's children.
 */
using ServiceLocation.Services;
using Xamarin.Forms;

namespace ServiceLocation.Utils
{
	public class HiddenViewsContainerAdapter : IHiddenViewsContainer
	{
		private readonly IViewContainer<View> _container;

		public HiddenViewsContainerAdapter(IViewContainer<View> container)
		{
			_container = container;
		}

		void IHiddenViewsContainer.AddHiddenView(View view)
		{
			view.IsVisible = false;
			_container.Children.Add(view);
		}
	}
}
