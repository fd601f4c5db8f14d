namespace Norlerex.OperatorGuidance.Services.Logic.WindowAutomation
{
    /// <summary>
    /// Drives a presentation window. Start with a null slide number opens the file without jumping
    /// to a slide. DoesSupport should be checked for the file extension before Start.
    /// </summary>
    public interface IWindowAutomation
    {
        /// <summary>
        /// Closes this instance.
        /// </summary>
        void Close();

        /// <summary>
        /// Starts the window automation with the help of the given file path and goes to the slide number if some is given.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <param name="goToSlideNumber">The go to slide number.</param>
        void Start(string filePath, int? goToSlideNumber);

        /// <summary>
        /// Gotoes the specified slide number.
        /// </summary>
        /// <param name="slideNumber">The slide number.</param>
        void Goto(int slideNumber);

        /// <summary>
        /// Determines whether [supports] [the specified extension].
        /// </summary>
        /// <param name="extension">The extension</param>
        bool DoesSupport(string extension);

        /// <summary>
        /// Gets the current slide index.
        /// </summary>
        /// <value>
        /// The current slide index.
        /// </value>
        int CurrentSlideIndex { get; }

        /// <summary>
        /// Gets if the current slide is a navigation site.
        /// </summary>
        /// <value>
        ///   <c>true</c> if the current slide is a navigation site; otherwise, <c>false</c>.
        /// </value>
        bool CurrentSlideIsNavigationSite { get; }
    }
}
