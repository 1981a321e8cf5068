/*
 * Fills, edits and searches ListBox2Derived lists whose items are ListItemDerived entries, each
 * with display text and a Tag that links it to the source object. Every public editing method
 * calls BeginUpdate, changes the items, and then calls OnListBoxChanged. That method resets the
 * scrollbar and the selection when a scrollbar is given, runs the caller's callback, and calls
 * EndUpdate. The MobileList fills use the element code both as the tag and as the translation key,
 * and they prefix a space to the text. The lookup helpers find items by text, by string tag or by
 * tag reference.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CompactListManager;
using OpenNETCF.Windows.Forms;
using CompactFormManager;
using System.Drawing;

namespace CompactUtilities
{
    public class ListBoxHelper
    {

        #region list management

        public static void SetTopIndex(ListBox2Derived lb2, int topIndex)
        {
        }

        public static void ScrollbarManagement(ListBox2Derived lb2, VScrollBar vsb, int topIndex = 0)
        {
        }

        public static void ScrollbarManagement(ListBox2Derived[] array, VScrollBar vsb, int topIndex, int vsHeight)
        {
        }

        public static void ShowLastItem(ListBox2Derived lb2, VScrollBar vsb)
        {
        }

        public delegate Color GetItemColor(MobileListElement mle);
        public static void StandardDrawItem(ListBox2Derived lb, OpenNETCF.Windows.Forms.DrawItemEventArgs e, GetItemColor getItemColor)
        {
        }

        public static void StandardDrawItem(ListBox2Derived lb, OpenNETCF.Windows.Forms.DrawItemEventArgs e)
        {
            // This overload gives every element a white colour through the per-item colour
            // callback.
            StandardDrawItem(lb, e, delegate (MobileListElement mle)
            {
                return Color.White;
            });
        }

        #endregion

        #region fill lists
        public static void StandardFillListBoxWithCode(Converter<string, string> translate, ListBox2Derived lb, VScrollBar vs, MobileList list)
        {
            StandardFillListBox(translate, lb, vs, list, true);
        }

        public static void StandardFillListBox(Converter<string, string> translate, ListBox2Derived lb, VScrollBar vs, MobileList list)
        {
            StandardFillListBox(translate, lb, vs, list, false);
        }

        public delegate string Translate(string key);
        /// <summary>
        /// This gives the same text format as the list fills without a code: a leading space
        /// followed by the translated code.
        /// </summary>
        public static string GetTranslatedMobileListElementCodeForListBox(MobileListElement mle, Translate translate)
        {
            return " " + translate(mle.Code);
        }
        #endregion

        #region items management

        public delegate void OnListBoxFilled();

        public static void AddListBoxItem<T>(T item, ListBox2Derived listBox, VScrollBar vScrollBar, Converter<T, string> itemText, OnListBoxFilled onFillListBox)
        {
            // The single item is wrapped in a one-element array so that it goes through the same
            // batch path as AddListBoxItems.
            AddListBoxItems(new T[] { item }, listBox, vScrollBar, itemText, onFillListBox);
        }

        public static void AddListBoxItems<T>(IEnumerable<T> items, ListBox2Derived listBox, VScrollBar vScrollBar, Converter<T, string> itemText, OnListBoxFilled onFillListBox)
        {
            listBox.BeginUpdate();
            AddListItems(listBox, items, itemText);
            OnListBoxChanged(listBox, vScrollBar, onFillListBox);
        }


        public static void DeleteListBoxItem<T>(T tag, ListBox2Derived listBox, VScrollBar vScrollBar, OnListBoxFilled onFillListBox)
        {
            DeleteListBoxItems(new T[] { tag }, listBox, vScrollBar, onFillListBox);
        }

        public static void DeleteListBoxItems<Item>(IEnumerable<Item> tags, ListBox2Derived listBox, VScrollBar scrollbar, OnListBoxFilled onFillListBox)
        {
            listBox.BeginUpdate();
            RemoveListItemByTag(listBox, tags);
            OnListBoxChanged(listBox, scrollbar, onFillListBox);
        }


        public static void FillListBox<T>(ListBox2Derived listBox, VScrollBar vScrollBar, IEnumerable<T> items, Converter<T, string> itemText, OnListBoxFilled onFillListBox)
        {
            listBox.BeginUpdate();
            listBox.Items.Clear();
            AddListItems(listBox, items, itemText);
            OnListBoxChanged(listBox, vScrollBar, onFillListBox);
        }

        //Removes the items whose tag is among the given tags
        private static void RemoveListItemByTag<Item>(ListBox2Derived listbox, IEnumerable<Item> tags)
        {
            // The dictionary is used only as a set; its values stay null. Passing the same tag
            // twice just sets the same key again, and a null tag throws ArgumentNullException.
            Dictionary<Item, string> TagsLookup = new Dictionary<Item, string>();
            foreach (Item tag in tags) {
                TagsLookup[tag] = null;
            }
            List<int> ItemToRemoveIndex = new List<int>();
            int itemIndex = 0;
            foreach (ListItemDerived item in listbox.Items) {
                // Every item's Tag is cast to Item, so an item whose tag is of another type throws
                // InvalidCastException. Every item whose tag matches is collected, not only the
                // first.
                if (TagsLookup.ContainsKey((Item)item.Tag)) {
                    ItemToRemoveIndex.Add(itemIndex);
                }
                itemIndex++;
            }
            // Indexes are collected in ascending order and then removed from the highest down, so
            // each removal leaves the lower indexes still to be removed unchanged. Example: tags
            // [A, B, A] with A to remove gives [0, 2], which is reversed to [2, 0]; index 2 and
            // then index 0 are removed, leaving B.
            ItemToRemoveIndex.Reverse();
            foreach (int itemIndexToRemove in ItemToRemoveIndex) {
                listbox.Items.RemoveAt(itemIndexToRemove);
            }
        }

        private static void AddListItems<T>(ListBox2Derived listBox, IEnumerable<T> items, Converter<T, string> itemText)
        {
            foreach (T item in items)
            {
                AddListItem(listBox, item, itemText);
            }
        }

        private static void AddListItem<T>(ListBox2Derived listBox, T item, Converter<T, string> itemText)
        {
            ListItemDerived lid = new ListItemDerived(itemText(item));
            lid.Tag = item;
            listBox.Items.Add(lid);
        }

        public static void ChangeListItemText<T>(ListBox2Derived listBox, Converter<T, string> _getItemText, OnListBoxFilled onFillListBox)
        {
            // With no scrollbar, the scroll position and the selection are kept while the texts
            // are rebuilt.
            ChangeListItemText(listBox, null, _getItemText, onFillListBox);
        }
        public static void ChangeListItemText<T>(ListBox2Derived listBox, VScrollBar vScrollBar, Converter<T, string> _getItemText, OnListBoxFilled onFillListBox)
        {
            listBox.BeginUpdate();
            foreach (ListItemDerived item in listBox.Items)
            {
                // Each tag is cast back to T to rebuild its text, so every item in the list must
                // carry a tag of type T.
                item.Text = _getItemText((T)item.Tag);
            }
            OnListBoxChanged(listBox, vScrollBar, onFillListBox);
        }

        public static void Clear(ListBox2Derived listBox, VScrollBar vScrollBar, OnListBoxFilled onFillListBox)
        {
            listBox.BeginUpdate();
            listBox.Items.Clear();
            OnListBoxChanged(listBox, vScrollBar, onFillListBox);
        }

        /// <summary>
        /// This closes the BeginUpdate that every caller opens, so a public method that changes
        /// items must call BeginUpdate before reaching it. The callback runs before EndUpdate, so
        /// any changes it makes are part of the same redraw batch.
        /// </summary>
        private static void OnListBoxChanged(ListBox2Derived listBox, VScrollBar vScrollBar, OnListBoxFilled onFillListBox)
        {
            if (vScrollBar != null)
            {
                ScrollbarManagement(listBox, vScrollBar, 0);
                listBox.SelectedIndex = -1;
            }
            if (onFillListBox != null) onFillListBox();
            listBox.EndUpdate();
        }

        public static void SetTagsAndText<T>(ListBox2Derived listbox, VScrollBar scrollbar, IEnumerable<T> tags, OnListBoxFilled onFillListbox)
        {

            // The text is read by tag before any item is changed, so later writes in the loop
            // cannot change the texts that are looked up. If two items share a tag, the later
            // item's text wins, and items whose tag is null or not a T are skipped.
            Dictionary<T, string> ExistingTagsTextLookup = new Dictionary<T, string>();
            foreach (ListItemDerived item in listbox.Items)
            {
                if (item.Tag != null && item.Tag is T)
                {
                    ExistingTagsTextLookup[(T)item.Tag] = item.Text;
                }
            }
            listbox.BeginUpdate();
            int index = 0;
            // Tags are given to items by position, and each item takes the text its tag had
            // before, or "" for a tag that was not present. Example: items (A,"a"), (B,"b"),
            // (C,"c") with tags [C, A] become (C,"c"), (A,"a"), and (C,"c") unchanged, because
            // items past the last tag keep their old tag and text.
            foreach (T tag in tags)
            {
                if (index < listbox.Items.Count)
                {
                    string text;
                    if (!ExistingTagsTextLookup.TryGetValue(tag, out text))
                    {
                        text = "";
                    }
                    listbox.Items[index].Tag = tag;
                    listbox.Items[index].Text = text;
                }
                else
                {
                    throw new ApplicationException("ControlHelper - SetTagsAndText : listbox.Items has " + listbox.Items.Count + " items and tags has at least " + (index+1) + " items");
                }
                index++;
            }
            OnListBoxChanged(listbox, scrollbar, onFillListbox);
        }

        /// <summary>
        /// Both the list box and the scrollbar are required. Each text is a space, the code and a
        /// space when showCode is set, then the translation; for example, code X1 translating to
        /// Foo gives " X1 Foo", or " Foo" without the code. The tag is the raw code string, which
        /// is what GetIndexOfStringTag expects. The scrollbar and the selection are reset, but no
        /// fill callback is run.
        /// </summary>
        private static void StandardFillListBox(Converter<string, string> translate, ListBox2Derived lb, VScrollBar vs, MobileList list, bool showCode)
        {
            if (lb != null && vs != null)
            {
                lb.BeginUpdate();
                lb.Items.Clear();

                foreach (MobileListElement mle in list)
                {
                    ListItemDerived lid = new ListItemDerived(" " + (showCode ? mle.Code + " " : "") + translate(mle.Code));
                    lid.Tag = mle.Code;
                    lb.Items.Add(lid);
                }

                ScrollbarManagement(lb, vs, 0);
                lb.SelectedIndex = -1;
                lb.EndUpdate();
            }
            else
            {
                throw new ArgumentException("ControlHelper - StandardFillListBox() : one or more parameters are null");
            }
        }

        #endregion items

        #region helpers

        public static int GetIndexOf(ListBox2Derived lb, string text)
        {
            int index = -1;
            for (int i = 0; i < lb.Items.Count; i++)
            {
                // The text comparison is exact, so the search text must include the leading space
                // that the fills add.
                if (lb.Items[i].Text == text)
                {
                    index = i;
                    break;
                }
            }
            return index;
        }

        public static int GetIndexOfStringTag(ListBox2Derived lb, string text)
        {
            int index = -1;
            for (int i = 0; i < lb.Items.Count; i++)
            {
                ListItemDerived lid = lb.Items[i];
                // The type is checked on each item before it is compared, so a non-string tag
                // placed before the match throws ApplicationException, and a null tag throws
                // NullReferenceException. The match itself uses string value equality.
                if (lid.Tag.GetType() != typeof(string)) throw new ApplicationException("ControlHelper - GetIndexOfStringTag() ERROR : tag is not of 'string' type!");
                if ((string)lid.Tag == text)
                {
                    index = i;
                    break;
                }
            }
            return index;
        }

        public static int GetIndexOfTag(ListBox2Derived lb, object tag)
        {
            int index = -1;
            for (int i = 0; i < lb.Items.Count; i++)
            {
                // Tags are compared with == on object, which is reference equality: a boxed value
                // or a separate but equal string does not match.
                if (lb.Items[i].Tag == tag)
                {
                    index = i;
                    break;
                }
            }
            return index;
        }

        /// <summary>
        /// Returns the tag itself when an item holds that same reference, otherwise null, so the
        /// result acts as a membership test.
        /// </summary>
        public static object GetTag(ListBox2Derived lb, object tagToFind)
        {
            object o = null;
            foreach (ListItemDerived lid in lb.Items)
            {
                if (lid.Tag == tagToFind)
                {
                    o = lid.Tag;
                    break;
                }
            }
            return o;
        }

        public static object GetTag(ListBox2Derived lb, int index)
        {
            object o = null;
            // An index outside the range 0 to Count-1, including -1 for no selection, returns null
            // instead of throwing.
            if (index > -1 && index < lb.Items.Count)
            {
                o = lb.Items[index].Tag;
            }
            return o;
        }

        /// <summary>
        /// Only the first item whose tag is the same reference is removed. When nothing matches,
        /// the list is left unchanged, and no BeginUpdate, scrollbar reset or callback takes place.
        /// </summary>
        public static void Remove(ListBox2Derived lb, object tag)
        {
            int index = GetIndexOfTag(lb, tag);
            if (index > -1)
            {
                lb.Items.RemoveAt(index);
            }
        }
        #endregion helpers
    }
}
