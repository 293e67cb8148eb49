/*
 * Wraps an inner WPF tab control behind ITabControl. Tabs are added by name with a localized
 * header, which can be an image-and-text grid with an optional second "selected" image, and
 * selection is read and set by tab name. On each selection change the handler swaps the normal and
 * selected images on the chosen tab and on the tab being left. It then asks TabChanging
 * subscribers whether the previous tab may be left, selects that tab again if not, and finally
 * raises TabChanged. lastSelectedTabItemName carries state between changes and is updated only
 * while TabChanging has subscribers.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using TORMENEX.GUI.Controls.Interfaces;

namespace TORMENEX.GUI.Controls
{
    public partial class TabControl : BaseControl, ITabControl
    {
        /// <summary>
        /// Name of the tab last accepted. It stays null until a selection happens while TabChanging
        /// has subscribers, so the first such change is never vetoed.
        /// </summary>
        string lastSelectedTabItemName = null;

        #region Members
        
        public string ActiveTabName
        {
            get
            {
                // With nothing selected the getter returns an empty string, not null.
                string name = string.Empty;
                if(innerTabControl.SelectedItem != null)
                {
                    name = (innerTabControl.SelectedItem as TabItem).Name;
                }
                return name;
            }
            set
            {
                // An unknown name is ignored and leaves the selection unchanged; if several tabs
                // share the name, the first one wins.
                TabItem item = innerTabControl.Items.Cast<TabItem>().Where(ti => ti.Name == value).FirstOrDefault();
                if (item != null)
                {
                    innerTabControl.SelectedItem = item;
                }
                                           
            }
        }
        #endregion

        public TabControl()
        {
            InitializeComponent();   

            innerTabControl.SelectionChanged += new SelectionChangedEventHandler(innerTabControl_SelectionChanged);         
        }                  

        void innerTabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged is a routed event, so changes from selectors inside the tab content
            // also arrive here; only changes of the inner tab control itself are handled.
            if (e.OriginalSource == innerTabControl)
            {
                TabItem tabItem = innerTabControl.SelectedItem as TabItem;
                // Only tabs built with UseSelectedImage have a second header child; for them the
                // selected image replaces the normal one.
                System.Windows.Controls.Image negativeImage = GetNegativeImageFromTabItem(tabItem);
                if (negativeImage != null)
                {
                    System.Windows.Controls.Image image = GetImageFromTabItem(tabItem);
                    image.Visibility = System.Windows.Visibility.Collapsed;
                    negativeImage.Visibility = System.Windows.Visibility.Visible;
                }

                // RemovedItems holds the tab being left, whose normal image is restored. It is
                // empty on the very first selection.
                if (e.RemovedItems.Count > 0)
                {
                    TabItem removedTabItem = e.RemovedItems[0] as TabItem;
                    negativeImage = GetNegativeImageFromTabItem(removedTabItem);
                    if (negativeImage != null)
                    {
                        System.Windows.Controls.Image image = GetImageFromTabItem(removedTabItem);
                        negativeImage.Visibility = System.Windows.Visibility.Collapsed;
                        image.Visibility = System.Windows.Visibility.Visible;
                    }
                }

                if (TabChanging != null)
                {
                    // The question is asked only when a previous tab is known and differs from the
                    // new one. The handler receives the name of the tab being left, and accept
                    // starts false, so a subscriber must set it to true to allow the change.
                    if (!string.IsNullOrEmpty(lastSelectedTabItemName) && lastSelectedTabItemName != tabItem.Name)
                    {
                        bool accept = false;
                        TabChanging(this, lastSelectedTabItemName, ref accept); 
                        if (!accept)
                        {
                            // A refused change selects the tab being left again; that nested
                            // change asks nothing.
                            e.Handled = true;
                            innerTabControl.SelectedItem = e.RemovedItems[0];
                            // Returning here raises no TabChanged for the refused tab.
                            return;
                        }
                    }

                    // The name is recorded only after acceptance, so a refused change keeps the
                    // old name.
                    lastSelectedTabItemName = tabItem.Name;
                }

                if (TabChanged != null)
                    TabChanged(this, tabItem.Name);

                e.Handled = true;
            }
        }

        /// <summary>
        /// Treats the sender as a TabItem and raises TabChanged with its name.
        /// </summary>
        void Items_CurrentChanging(object sender, System.ComponentModel.CurrentChangingEventArgs e)
        {
            if(TabChanged != null)
                TabChanged(this, (sender as TabItem).Name);
        }

        #region Properties

        /// <summary>
        /// True puts the tabs on top with the HorizontalTabControl style, and false puts them on
        /// the left with VerticalTabControl. The getter checks placement only, so Bottom or Right
        /// reads as false.
        /// </summary>
        public bool IsHorizontalOrientation
        {
            get
            {
                return innerTabControl.TabStripPlacement == System.Windows.Controls.Dock.Top;
            }
            set
            {
                innerTabControl.TabStripPlacement = value ? System.Windows.Controls.Dock.Top : System.Windows.Controls.Dock.Left;
                innerTabControl.Style = value == true ? FindResource("HorizontalTabControl") as Style : FindResource("VerticalTabControl") as Style;
                
            }
        }

        #endregion

        #region ITabControl Members
        public event TabChangingHandler TabChanging;
        public event TabChangedHandler TabChanged;

        public void AddTab(string name, Localizator.Object header, object childControl)
        {            
            TabItem tabItem = new TabItem();
            tabItem.Name = name;
            // With an image name, the header becomes a two-column grid. Column 0 holds the 26x26
            // image and, for UseSelectedImage, a collapsed selected image in the same cell, while
            // column 1 holds the text. The selection handler relies on this child order: the
            // normal image at index 0 and the selected image at index 1.
            if(!string.IsNullOrEmpty(header.ImageName))
            {                          
                Grid mainGrid = new Grid();
                TextBlock textBlock = new TextBlock();
                textBlock.Margin = new Thickness(5,5,0,0);
                
                System.Windows.Controls.Image image = new System.Windows.Controls.Image();
                image.Name = "imHeader";
                GUIUtils.OptimizeBitmap(image);
                image.Width = 26;
                image.Height = 26;
                image.Stretch = Stretch.None;                  
                              
                System.Windows.Controls.Image negativeImage = null;
                if(header.UseSelectedImage)
                {
                    negativeImage = new System.Windows.Controls.Image();
                    negativeImage.Name = "imSelectedHeader";
                    GUIUtils.OptimizeBitmap(negativeImage);
                    negativeImage.Width = 26;
                    negativeImage.Height = 26;
                    negativeImage.Stretch = Stretch.None;
                }

                ColumnDefinition imageColumn = new ColumnDefinition();
                mainGrid.ColumnDefinitions.Add(imageColumn);
                mainGrid.Children.Add(image);

                if (negativeImage != null)
                {
                    negativeImage.Visibility = System.Windows.Visibility.Collapsed;
                    mainGrid.Children.Add(negativeImage);
                }

                Grid.SetColumn(textBlock, 0);

                ColumnDefinition textColumn = new ColumnDefinition();
                mainGrid.ColumnDefinitions.Add(textColumn);
                mainGrid.Children.Add(textBlock);
                Grid.SetColumn(textBlock, 1);

                
                // The text block and image are passed with their target properties, together with
                // the header and the optional selected image, so their content is filled from the
                // header.
                Localizator.Localizate(textBlock, TextBlock.TextProperty, image, System.Windows.Controls.Image.SourceProperty, header, negativeImage);
                tabItem.Header = mainGrid;
            }
            else
            {
                // Without an image the localized header goes straight onto the tab's Header, so
                // there is no grid and the image lookups return null for this tab.
                Localizator.Localizate(tabItem, TabItem.HeaderProperty, header);               
            }
            // Content is optional. A non-null child must derive from Control, so a bare string
            // throws, while null leaves the tab empty.
            if(childControl != null)
            {
                if(!(childControl is Control))
                {
                    throw new Exception("ChildControl for tab should be inherited from Control");
                }
                tabItem.Content = childControl;
            }

            innerTabControl.Items.Add(tabItem);
        }

        private System.Windows.Controls.Image GetImageFromTabItem(TabItem tabItem)
        {
            // Assumes the grid header built by AddTab; in this class it is called only after a
            // second header child has been found.
            return (tabItem.Header as Grid).Children[0] as System.Windows.Controls.Image;
        }

        /// <summary>
        /// Returns null for a null tab, a non-grid header, or a grid holding just the normal image
        /// and text.
        /// </summary>
        private System.Windows.Controls.Image GetNegativeImageFromTabItem(TabItem tabItem)
        {
            System.Windows.Controls.Image image = null;
            if (tabItem != null && 
                tabItem.Header is Grid &&
                (tabItem.Header as Grid).Children.Count > 1)
            {
                image = (tabItem.Header as Grid).Children[1] as System.Windows.Controls.Image;
            }
            return image;
        }

        #endregion

        /// <summary>
        /// The explicit interface member reads and writes the inherited TabIndex directly.
        /// </summary>
        int IBaseControl.TabIndex
        {
            get
            {
                return TabIndex;
            }
            set
            {
                TabIndex = value;
            }
        }

        /// <summary>
        /// The interface Margin forwards straight to the inherited WPF Margin.
        /// </summary>
        System.Windows.Thickness IBaseControl.Margin
        {
            get
            {
                return Margin;
            }
            set
            {
                Margin = value;
            }
        }
    }
}
