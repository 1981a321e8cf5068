using System;
using System.Windows.Forms;
using Xamarin.Forms;
using Color = System.Drawing.Color;
using SystemColors = System.Drawing.SystemColors;

namespace OpenNETCF.Windows.Forms
{
	/// <summary>
	/// List box over Xamarin.Forms: one row per item in a scroll view, rebuilt by Refresh or
	/// Invalidate unless an update is open. A tap selects the row and raises Click.
	/// </summary>
	public class ListBox2Derived : ContentView, ITranslatableControl
	{
		public EventHandler Click;
		public DrawItemEventHandler DrawItem;

		/// <summary>
		/// Raised by Refresh; a handler returning true has shown the items itself, so the rows are
		/// not rebuilt.
		/// </summary>
		public Func<object, EventArgs, bool> OnRefresh;

		private readonly IInvokable _parent;
		private readonly ItemCollectionDerived _items;
		private readonly StackLayout _rows = new StackLayout { Spacing = 0 };
		private readonly ScrollView _scrollView;
		private int _updateCount;
		private int _selectedIndex = -1;
		private int _topIndex;
		private bool _showScrollbar = true;

		public ListBox2Derived(IInvokable parent)
		{
			_parent = parent;
			_items = new ItemCollectionDerived(this);
			_scrollView = new ScrollView { Content = _rows };
			Content = _scrollView;
		}

		public IInvokable ParentInvokableForm { get { return _parent; } }
		public bool InvokeRequired { get { return _parent.InvokeRequired; } }
		public ItemCollectionDerived Items { get { return _items; } }

		public string Name { get; set; }
		public string Text { get; set; }
		public int TabIndex { get; set; }
		public object DataSource { get; set; }
		public string DisplayMember { get; set; }
		public ImageList ImageList { get; set; }
		public System.Drawing.Image BackgroundImage { get; set; }
		public System.Drawing.Font Font { get; set; }

		/// <summary>
		/// Layout comes from Xamarin.Forms: Size and Location read as empty and ignore writes.
		/// </summary>
		public System.Drawing.Size Size { get { return new System.Drawing.Size(); } set { } }
		public System.Drawing.Point Location { get { return new System.Drawing.Point(); } set { } }

		public DrawMode DrawMode { get; set; }
		public bool FireDrawItem { get; set; }
		public int ItemHeight { get; set; }
		public bool ShowLines { get; set; }
		public bool WrapText { get; set; }
		public Color BackColor { get; set; } = SystemColors.Window;
		public Color EvenItemColor { get; set; }
		public Color LineColor { get; set; } = SystemColors.ControlText;
		public Color SelectedItemColor { get; set; } = SystemColors.Highlight;

		public bool ShowScrollbar
		{
			get { return _showScrollbar; }
			set
			{
				_showScrollbar = value;
				_scrollView.VerticalScrollBarVisibility = value ? ScrollBarVisibility.Default : ScrollBarVisibility.Never;
			}
		}

		public int SelectedIndex
		{
			get { return _selectedIndex; }
			set
			{
				_selectedIndex = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Null, or an item not in the list, clears the selection.
		/// </summary>
		public ListItemDerived SelectedItem
		{
			get { return (_selectedIndex >= 0 && _selectedIndex < _items.Count) ? _items[_selectedIndex] : null; }
			set { SelectedIndex = (value == null) ? -1 : _items.IndexOf(value); }
		}

		/// <summary>
		/// Scrolls the row with this index to the top when it is already drawn.
		/// </summary>
		public int TopIndex
		{
			get { return _topIndex; }
			set
			{
				_topIndex = value;
				if (_topIndex >= 0 && _topIndex < _rows.Children.Count)
					_scrollView.ScrollToAsync(_rows.Children[_topIndex], ScrollToPosition.Start, false);
			}
		}

		/// <summary>
		/// Updates nest; the rows are drawn again when the last one ends.
		/// </summary>
		public void BeginUpdate()
		{
			_updateCount++;
		}

		public void EndUpdate()
		{
			if (_updateCount > 0)
				_updateCount--;
			Refresh();
		}

		public void Refresh()
		{
			if (_updateCount > 0)
				return;
			Func<object, EventArgs, bool> onRefresh = OnRefresh;
			if (onRefresh != null && onRefresh(this, EventArgs.Empty))
				return;
			Invalidate();
		}

		/// <summary>
		/// Rebuilds the rows. An owner-drawn list raises DrawItem for each item before its row is
		/// built, so the handler can set the item's colours.
		/// </summary>
		public void Invalidate()
		{
			if (_updateCount > 0)
				return;
			BackgroundColor = BackColor.ToFormsColor();
			// The gaps between rows show the line colour.
			_rows.Spacing = ShowLines ? 1 : 0;
			_rows.BackgroundColor = ShowLines ? LineColor.ToFormsColor() : Xamarin.Forms.Color.Default;
			_rows.Children.Clear();
			for (int i = 0; i < _items.Count; i++)
			{
				DrawItemEventHandler drawItem = DrawItem;
				if (drawItem != null && (FireDrawItem || DrawMode == DrawMode.OwnerDrawFixed))
					drawItem(this, new DrawItemEventArgs(i));
				_rows.Children.Add(GetRow(i));
			}
		}

		/// <summary>
		/// Background: the selection colour, else the item's own, else EvenItemColor on every second
		/// row, else BackColor. The secondary text goes on a line of its own.
		/// </summary>
		private View GetRow(int index)
		{
			ListItemDerived item = _items[index];
			Color back = (index == _selectedIndex) ? SelectedItemColor
				: !item.BackgroundColor.IsEmpty ? item.BackgroundColor
				: (index % 2 == 1 && !EvenItemColor.IsEmpty) ? EvenItemColor : BackColor;
			var row = new ContentView
			{
				Padding = new Thickness(2, 0),
				BackgroundColor = back.ToFormsColor(),
				Content = new Xamarin.Forms.Label
				{
					Text = string.IsNullOrEmpty(item.SecondaryText) ? item.Text : item.Text + Environment.NewLine + item.SecondaryText,
					TextColor = item.TextColor.ToFormsColor(),
					FontAttributes = (Font != null && Font.Style == System.Drawing.FontStyle.Bold) ? FontAttributes.Bold : FontAttributes.None,
					LineBreakMode = WrapText ? LineBreakMode.WordWrap : LineBreakMode.TailTruncation,
					VerticalTextAlignment = TextAlignment.Center
				}
			};
			if (ItemHeight > 0 && !WrapText)
				row.HeightRequest = ItemHeight;
			row.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => OnRowTapped(index)) });
			return row;
		}

		private void OnRowTapped(int index)
		{
			SelectedIndex = index;
			EventHandler click = Click;
			if (click != null)
				click(this, EventArgs.Empty);
		}
	}

	/// <summary>
	/// One row of a ListBox2Derived. Its colours are read when the row is drawn.
	/// </summary>
	public class ListItemDerived
	{
		public ListItemDerived(string text)
		{
			Text = text;
		}

		public string Text { get; set; }
		public string SecondaryText { get; set; }
		public object Tag { get; set; }
		public Color TextColor { get; set; } = SystemColors.ControlText;
		public Color BackgroundColor { get; set; }
		public ListBox2Derived Parent { get; set; }
	}
}
