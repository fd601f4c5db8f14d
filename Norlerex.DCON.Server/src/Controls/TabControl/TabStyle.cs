namespace Norlerex.DCON.Server.Controls.TabControl;

/// <summary>
///     Predefined tab styles.
/// </summary>
internal enum TabStyle
{
    /// <summary>
    ///     No tab decorations.
    /// </summary>
    None,

    /// <summary>
    ///     Consists of a large tab in the process of being selected,
    ///     several smaller unselected tabs, and an unused area that
    ///     comprises the rest of the tab strip.
    /// </summary>
    Default,

    /// <summary>
    ///     Looks like tabs on file folder dividers.
    ///     <image url="$(ProjectDir)images/vstab.gif" />
    /// </summary>
    VisualStudio,

    /// <summary>
    ///     Buttons that are appear to be depressed or selected.
    ///     <image url="$(ProjectDir)images/tabpanel.png" />
    /// </summary>
    Rounded,

    /// <summary>
    ///     Tabs with angled edges.
    ///     <image url="$(ProjectDir)images/angeledtabs.png" />
    /// </summary>
    Angled,

    /// <summary>
    ///     Tabs that look like Google Chrome tabs.
    ///     <image url="$(ProjectDir)images/chrometabs.png" />
    /// </summary>
    Chrome,

    /// <summary>
    ///     Tabs that look similar to Internet Explorer 8 tabs with its default theme.
    ///     <image url="$(ProjectDir)images/ie8tabs.png" />
    /// </summary>
    IE8,

    /// <summary>
    ///     Tabs that look similar to those first introduced in Internet Explorer 9 and Visual Studio 2010.
    ///     <image url="$(ProjectDir)images/vs2010.png" />
    /// </summary>
    VS2010
}
