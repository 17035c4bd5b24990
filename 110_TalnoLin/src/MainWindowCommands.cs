/*
 * Declares the main window's routed UI commands as shared static objects, each built from a
 * display text, a name and this class as owner type. The class holds no logic. What a command
 * does, and whether it is enabled, depends on whichever CommandBinding handles it as WPF routes it
 * up the element tree from its target. Because the fields are static readonly, each command object
 * is created once, when the class is first used. Every element or binding that refers to a field
 * then shares that same instance.
 */
using System.Windows.Input;
using System.Windows;


namespace TalnoLin
{
    /// <summary>
    /// A static holder, so the commands can be referenced as fields without any window instance,
    /// for example through x:Static in XAML.
    /// </summary>
    public static class MainWindowCommands
    {
        /// <summary>
        /// The first argument is the Text shown by a MenuItem that has no Header of its own. The
        /// second is the Name. The owner type records which class declared the command.
        /// </summary>
        public static readonly RoutedUICommand ViewToolBoxPictures = new RoutedUICommand(
            "Pictures",
            "ViewToolboxPictures",
            typeof(MainWindowCommands)
        );

        /// <summary>
        /// The Name here is spelled "Toolbox" while the field says "ToolBox". Routing and
        /// CommandBinding matching compare the command object itself, not its Name, so the spelling
        /// does not affect which handler runs.
        /// </summary>
        public static readonly RoutedUICommand ViewToolBoxDownloads = new RoutedUICommand(
           "Downloads",
           "ViewToolboxDownloads",
           typeof(MainWindowCommands)
       );

        /// <summary>
        /// Unlike its neighbours, this Name keeps the capital B of the field name. Any code that
        /// looks commands up by Name string must use this exact casing.
        /// </summary>
        public static readonly RoutedUICommand ViewToolBoxProducts = new RoutedUICommand(
            "Products",
            "ViewToolBoxProducts",
            typeof(MainWindowCommands)
        );

        /// <summary>
        /// None of these constructors receives an InputGestureCollection, so this class assigns no
        /// command a default keyboard shortcut. Shortcuts would need KeyBindings or gestures added
        /// elsewhere.
        /// </summary>
        public static readonly RoutedUICommand ViewToolBoxTrash = new RoutedUICommand(
            "Trash",
            "ViewToolboxTrash",
            typeof(MainWindowCommands)
        );

        /// <summary>
        /// Text and Name are the same identifier. A control that takes its caption from Text shows
        /// "ShowFolders" literally unless it sets its own label.
        /// </summary>
        public static readonly RoutedUICommand ShowFolders = new RoutedUICommand(
            "ShowFolders",
            "ShowFolders",
            typeof(MainWindowCommands)
        );

        /// <summary>
        /// One of several ViewMain commands. Each is a separate object, so a handler can tell them
        /// apart by reference.
        /// </summary>
        public static readonly RoutedUICommand ViewMainPreview = new RoutedUICommand(
            "Preview",
            "ViewMainPreview",
            typeof(MainWindowCommands)
        );

        /// <summary>
        /// Text "Edit" is the caption for this command when a menu item uses the command's own
        /// Text.
        /// </summary>
        public static readonly RoutedUICommand ViewMainEdit = new RoutedUICommand(
            "Edit",
            "ViewMainEdit",
            typeof(MainWindowCommands)
        );

        /// <summary>
        /// Its Text is "Edit", the same string as ViewMainEdit. A control labelled from Text
        /// therefore shows the same caption for both. They still reach different bindings because
        /// they are distinct objects.
        /// </summary>
        public static readonly RoutedUICommand ViewMainOrganize = new RoutedUICommand(
            "Edit",
            "ViewMainOrganize",
            typeof(MainWindowCommands)
        );

        /// <summary>
        /// Text repeats the Name, so the displayed caption is the identifier itself.
        /// </summary>
        public static readonly RoutedUICommand ViewMainToggle = new RoutedUICommand(
            "ViewMainToggle",
            "ViewMainToggle",
            typeof(MainWindowCommands)
        );


        /// <summary>
        /// Text contains a space ("Add Folder") while the Name does not. Only Text is meant for
        /// display.
        /// </summary>
        public static readonly RoutedUICommand AddFolder = new RoutedUICommand(
            "Add Folder",
            "AddFolder",
            typeof(MainWindowCommands)
        );

        public static readonly RoutedUICommand AddPage = new RoutedUICommand(
            "Add Page",
            "AddPage",
            typeof(MainWindowCommands)
        );

        /// <summary>
        /// Same pattern as AddPage: a spaced caption as Text and a compact identifier as Name.
        /// </summary>
        public static readonly RoutedUICommand AddProductPage = new RoutedUICommand(
            "Add Product Page",
            "AddProductPage",
            typeof(MainWindowCommands)
        );


        /// <summary>
        /// Text is "FolderPropertiesFolder", which differs from the Name "FolderProperties". The
        /// caption comes from the first argument.
        /// </summary>
        public static readonly RoutedUICommand FolderProperties = new RoutedUICommand(
            "FolderPropertiesFolder",
            "FolderProperties",
            typeof(MainWindowCommands)
        );

        /// <summary>
        /// Likewise, Text "PagePropertiesFolder" differs from the Name "PageProperties".
        /// </summary>
        public static readonly RoutedUICommand PageProperties = new RoutedUICommand(
            "PagePropertiesFolder",
            "PageProperties",
            typeof(MainWindowCommands)
        );

        public static readonly RoutedUICommand PageStandardPages = new RoutedUICommand(
            "PageStandardPages",
            "PageStandardPages",
            typeof(MainWindowCommands)
        );

        /// <summary>
        /// Text and Name match the field name exactly, as they do for every command from here to
        /// the end of the class.
        /// </summary>
        public static readonly RoutedUICommand PageGotoStandardPage = new RoutedUICommand(
            "PageGotoStandardPage",
            "PageGotoStandardPage",
            typeof(MainWindowCommands)
        );


        public static readonly RoutedUICommand FolderStandardTopics = new RoutedUICommand(
            "FolderStandardTopics",
            "FolderStandardTopics",
            typeof(MainWindowCommands)
        );

        public static readonly RoutedUICommand FolderGotoStandardTopic = new RoutedUICommand(
            "FolderGotoStandardTopic",
            "FolderGotoStandardTopic",
            typeof(MainWindowCommands)
        );

        /// <summary>
        /// A plain RoutedUICommand like the rest, not ApplicationCommands.Close. It only takes
        /// effect where a CommandBinding for this instance exists.
        /// </summary>
        public static readonly RoutedUICommand Exit = new RoutedUICommand(
            "Exit",
            "Exit",
            typeof(MainWindowCommands)
        );

        public static readonly RoutedUICommand LanguageResources = new RoutedUICommand(
            "LanguageResources",
            "LanguageResources",
            typeof(MainWindowCommands)
        );

        public static readonly RoutedUICommand UsersAndGroups = new RoutedUICommand(
            "UsersAndGroups",
            "UsersAndGroups",
            typeof(MainWindowCommands)
        );

        /// <summary>
        /// Config commands carry no parameters of their own. Any extra data must come through
        /// CommandParameter at the invoking element.
        /// </summary>
        public static readonly RoutedUICommand ConfigLayout = new RoutedUICommand(
            "ConfigLayout",
            "ConfigLayout",
            typeof(MainWindowCommands)
        );

        public static readonly RoutedUICommand SiteProperties = new RoutedUICommand(
            "SiteProperties",
            "SiteProperties",
            typeof(MainWindowCommands)
        );

        public static readonly RoutedUICommand ShopProperties = new RoutedUICommand(
            "ShopProperties",
            "ShopProperties",
            typeof(MainWindowCommands)
        );

        public static readonly RoutedUICommand ShopMailProperties = new RoutedUICommand(
            "ShopMailProperties",
            "ShopMailProperties",
            typeof(MainWindowCommands)
        );

        public static readonly RoutedUICommand ShopPDFProperties = new RoutedUICommand(
            "ShopPDFProperties",
            "ShopPDFProperties",
            typeof(MainWindowCommands)
        );

        /// <summary>
        /// SetMobileView and SetDesktopView are two separate commands. A handler tells them apart
        /// by which instance arrives, not by a parameter.
        /// </summary>
        public static readonly RoutedUICommand SetMobileView = new RoutedUICommand(
            "SetMobileView",
            "SetMobileView",
            typeof(MainWindowCommands)
        );

        public static readonly RoutedUICommand SetDesktopView = new RoutedUICommand(
            "SetDesktopView",
            "SetDesktopView",
            typeof(MainWindowCommands)
        );

        public static readonly RoutedUICommand ConfigLightbox = new RoutedUICommand(
            "ConfigLightbox",
            "ConfigLightbox",
            typeof(MainWindowCommands)
        );

        public static readonly RoutedUICommand ConfigTypography = new RoutedUICommand(
            "ConfigTypography",
            "ConfigTypography",
            typeof(MainWindowCommands)
        );

        public static readonly RoutedUICommand ConfigUnderConstruction = new RoutedUICommand(
            "ConfigUnderConstruction",
            "ConfigUnderConstruction",
            typeof(MainWindowCommands)
        );

        public static readonly RoutedUICommand ConfigErrorPage = new RoutedUICommand(
            "ConfigErrorPage",
            "ConfigErrorPage",
            typeof(MainWindowCommands)
        );

        /// <summary>
        /// Like all fields here, this one is readonly. Replacing a command object at runtime would
        /// detach it from existing bindings, so the initializer is the only assignment.
        /// </summary>
        public static readonly RoutedUICommand SelectLayout = new RoutedUICommand(
            "SelectLayout",
            "SelectLayout",
            typeof(MainWindowCommands)
        );
        
        public static readonly RoutedUICommand About = new RoutedUICommand(
            "About",
            "About",
            typeof(MainWindowCommands)
        );

        public static readonly RoutedUICommand Help = new RoutedUICommand(
            "Help",
            "Help",
            typeof(MainWindowCommands)
        );

        public static readonly RoutedUICommand WipeHistory = new RoutedUICommand(
            "WipeHistory",
            "WipeHistory",
            typeof(MainWindowCommands)
        );

        public static readonly RoutedUICommand Access = new RoutedUICommand(
            "Access",
            "Access",
            typeof(MainWindowCommands)
        );

        public static readonly RoutedUICommand Manual = new RoutedUICommand(
            "Manual",
            "Manual",
            typeof(MainWindowCommands)
        );

        public static readonly RoutedUICommand ManualShop = new RoutedUICommand(
            "ManualShop",
            "ManualShop",
            typeof(MainWindowCommands)
        );

        /// <summary>
        /// The field name gives no mode value. Any mode must come through the command parameter
        /// supplied by the caller.
        /// </summary>
        public static readonly RoutedUICommand SetDisplayMode = new RoutedUICommand(
            "SetDisplayMode",
            "SetDisplayMode",
            typeof(MainWindowCommands)
        );

        public static readonly RoutedUICommand SetDisplayZoom = new RoutedUICommand(
            "SetDisplayZoom",
            "SetDisplayZoom",
            typeof(MainWindowCommands)
        );


        /// <summary>
        /// Static fields initialize in textual order within the class. None of these initializers
        /// depends on another, so their order does not matter.
        /// </summary>
        public static readonly RoutedUICommand EditOrSelectProduct = new RoutedUICommand(
            "EditOrSelectProduct",
            "EditOrSelectProduct",
            typeof(MainWindowCommands)
        );

        public static readonly RoutedUICommand ShowOrders = new RoutedUICommand(
            "ShowOrders",
            "ShowOrders",
            typeof(MainWindowCommands)
        );
        /// <summary>
        /// A blank line is missing before this field, but the declaration follows the same text,
        /// name and owner pattern.
        /// </summary>
        public static readonly RoutedUICommand ShopWizard = new RoutedUICommand(
            "ShopWizard",
            "ShopWizard",
            typeof(MainWindowCommands)
        );

        public static readonly RoutedUICommand ExportProducts = new RoutedUICommand(
            "ExportProducts",
            "ExportProducts",
            typeof(MainWindowCommands)
        );

        public static readonly RoutedUICommand ImportProducts = new RoutedUICommand(
            "ImportProducts",
            "ImportProducts",
            typeof(MainWindowCommands)
        );

        /// <summary>
        /// ResetPreview and ReloadPreview are distinct objects. Binding one does not enable the
        /// other.
        /// </summary>
        public static readonly RoutedUICommand ResetPreview = new RoutedUICommand(
            "ResetPreview",
            "ResetPreview",
            typeof(MainWindowCommands)
        );

        public static readonly RoutedUICommand ReloadPreview = new RoutedUICommand(
            "ReloadPreview",
            "ReloadPreview",
            typeof(MainWindowCommands)
        );

        public static readonly RoutedUICommand SearchObjects = new RoutedUICommand(
            "SearchObjects",
            "SearchObjects",
            typeof(MainWindowCommands)
        );

        /// <summary>
        /// The last command declared. Adding one means appending another static readonly field in
        /// this same pattern.
        /// </summary>
        public static readonly RoutedUICommand Optimize = new RoutedUICommand(
            "Optimize",
            "Optimize",
            typeof(MainWindowCommands)
        );




    }
}
