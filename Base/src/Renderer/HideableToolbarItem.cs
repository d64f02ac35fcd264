/*
 * A toolbar item whose IsVisible property adds it to, or removes it from, its parent page's
 * toolbar list. The static change callback checks current membership, so a repeated value changes
 * nothing, and it queues the list edit on the main thread.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Base.Renderer
{
    public class HideableToolbarItem : ToolbarItem
    {
        public static readonly BindableProperty IsVisibleProperty =
            BindableProperty.Create(propertyName: nameof(IsVisible),
                                    returnType: typeof(bool),
                                    declaringType: typeof(HideableToolbarItem),
                                    defaultValue: true,
                                    defaultBindingMode: BindingMode.TwoWay,
                                    propertyChanged: OnIsVisibleChanged);

        public bool IsVisible
        {
            get { return (bool)GetValue(IsVisibleProperty); }
            set { SetValue(IsVisibleProperty, value); }
        }

        /// <summary>
        /// Runs only when the value actually changes; while the item has no Parent, the value is
        /// stored but the toolbar stays as it is.
        /// </summary>
        private static void OnIsVisibleChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            HideableToolbarItem toolbarItem = bindable as HideableToolbarItem;
            if (toolbarItem is null || toolbarItem.Parent == null)
                return;
            // The parent must be a ContentPage, or this cast throws.
            var toolbarItems = ((ContentPage)toolbarItem.Parent).ToolbarItems;

            if ((bool)newvalue && !toolbarItems.Contains(toolbarItem))
            {
                // Because the add is queued, Contains checks made before it runs still see the old
                // list.
                Device.BeginInvokeOnMainThread(() => toolbarItems.Add(toolbarItem));
            }
            else if (!(bool)newvalue && toolbarItems.Contains(toolbarItem))
            {
                Device.BeginInvokeOnMainThread(() => toolbarItems.Remove(toolbarItem));
            }
        }
    }
}
