/*
 * Lets the user pick a project template from a standard list or, after clicking a category, from
 * that category's list on a second tab. The private Category property drives the view: an empty
 * string shows the default tab, any other value fills and shows the category tab.
 * SelectedProjectTemplateId reads from whichever list matches Category and, when set, first
 * switches Category to the template's own.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace ProjectCentralNS
{
    /// <summary>
    /// Interaction logic for TemplatePicker.xaml
    /// </summary>
    public partial class TemplatePicker : UserControl
    {
        private string category;

        public TemplatePicker()
        {
            InitializeComponent();

            listBoxStandardTemplates.ItemsSource = ZalvaRo.UI.Project.NGProjectTemplateController.Instance.GetTemplatesByCategory("");
            listBoxCategories.ItemsSource = ZalvaRo.UI.Project.NGProjectTemplateController.Instance.Categories;

            // The "no categories" text stays visible only when the controller has no categories.
            if (ZalvaRo.UI.Project.NGProjectTemplateController.Instance.Categories.Count > 0)
            {
                textBlockNoCat.Visibility = Visibility.Collapsed;
            }

            // The category field starts as null, so this assignment passes the change check and
            // selects the default tab.
            Category = "";
        }

        private string Category
        {
            get
            {
                return category;
            }
            set
            {
                // Assigning the current value does nothing, so the category list is not refilled
                // and the tab not reselected.
                if (category != value)
                {
                    category = value;

                    if (category == "")
                    {
                        tabControlMain.SelectedItem = tabItemDefault;
                    }
                    else
                    {
                        // The "category" resource is used as a format string with the category
                        // name as its only argument.
                        labelCategory.Content = String.Format((string)FindResource("category"), category);
                        listBoxCategoryTemplates.ItemsSource = ZalvaRo.UI.Project.NGProjectTemplateController.Instance.GetTemplatesByCategory(category);
                        listBoxCategoryTemplates.SelectedIndex = 0;
                        tabControlMain.SelectedItem = tabItemCategory;
                    }
                }
            }
        }

        public string SelectedProjectTemplateId
        {
            get
            {
                ZalvaRo.UI.Project.NGProjectTemplate t = null;

                if (Category == "")
                {
                    t = listBoxStandardTemplates.SelectedItem as ZalvaRo.UI.Project.NGProjectTemplate;
                }
                else
                {
                    t = listBoxCategoryTemplates.SelectedItem as ZalvaRo.UI.Project.NGProjectTemplate;
                }

                return t == null ? "" : t.Id;
            }

            set
            {
                // Looks up the template whose Id matches; on no match it falls back to the
                // template whose Id is empty.
                ZalvaRo.UI.Project.NGProjectTemplate t = ZalvaRo.UI.Project.NGProjectTemplateController.Instance.Templates.Find(
                    delegate (ZalvaRo.UI.Project.NGProjectTemplate x) { return x.Id == value; }
                    );

                if (t == null)
                {
                    t = ZalvaRo.UI.Project.NGProjectTemplateController.Instance.Templates.Find(
                        delegate (ZalvaRo.UI.Project.NGProjectTemplate x) { return x.Id == ""; }
                        );
                }

                // Category is set first so the matching list is filled before the template is
                // selected in it.
                Category = t.Category;

                if (Category == "")
                {
                    listBoxStandardTemplates.SelectedItem = t;
                }
                else
                {
                    listBoxCategoryTemplates.SelectedItem = t;
                }
            }
        }

        private void buttonBack_Click(object sender, RoutedEventArgs e)
        {
            Category = "";
        }


        private void listBoxCategories_CategoryClicked(object sender, NGCategoryEventArgs e)
        {
            Category = e.Category;
        }
    }
}
