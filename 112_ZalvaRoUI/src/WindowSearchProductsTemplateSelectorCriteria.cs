/*
 * Chooses the DataTemplate for a search criterion by looking up the resource "TemplateSearch" plus
 * NG.EnumToString of its CellType, searching from the container upward; FindResource throws if no
 * such resource exists.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI {
	public class WindowSearchProductsTemplateSelectorCriteria : DataTemplateSelector {

		public override DataTemplate SelectTemplate(object item, DependencyObject container) {

			FrameworkElement window = container as FrameworkElement;
			WindowSearchProductsCriteria searchCriteria = item as WindowSearchProductsCriteria;

			string resourceTemplateName = "TemplateSearch" + NG.EnumToString(searchCriteria.CellType);

			return (DataTemplate)window.FindResource(resourceTemplateName);

		}

	}

}
