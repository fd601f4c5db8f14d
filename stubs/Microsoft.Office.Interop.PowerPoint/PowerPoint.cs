// Plain stand-in for the Office PowerPoint interop (PowerPoint is a host program and is not rebuilt): an
// in-process application that opens a .pptx, counts its slides, reads each slide's notes text and keeps
// a slide show position. Nothing is shown; the members are the ones the Operator Guidance calls.
using System.Collections;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Core
{
    public enum MsoTriState { msoTrue = -1, msoFalse = 0 }

    public enum MsoShapeType { msoPlaceholder = 14, msoTextBox = 17 }
}

namespace Microsoft.Office.Interop.PowerPoint
{
    public enum PpWindowState { ppWindowNormal = 1, ppWindowMinimized = 2, ppWindowMaximized = 3 }

    public enum PpSlideShowType { ppShowTypeSpeaker = 1, ppShowTypeWindow = 2, ppShowTypeKiosk = 3 }

    public class ApplicationClass
    {
        public MsoTriState Visible { get; set; }
        public PpWindowState WindowState { get; set; } = PpWindowState.ppWindowNormal;
        public Presentations Presentations { get; } = new Presentations();
        public void Activate() { }
        public void Quit() { Presentations.Clear(); }
    }

    public class Presentations : IEnumerable
    {
        private readonly List<Presentation> OpenPresentations = new List<Presentation>();

        /// <summary>One-based, as in PowerPoint.</summary>
        public Presentation this[int index] => OpenPresentations[index - 1];

        public int Count => OpenPresentations.Count;

        public Presentation Open(string fileName, MsoTriState readOnly, MsoTriState untitled, MsoTriState withWindow)
        {
            var presentation = new Presentation(this, fileName);
            OpenPresentations.Add(presentation);
            return presentation;
        }

        internal void Remove(Presentation presentation) => OpenPresentations.Remove(presentation);
        internal void Clear() => OpenPresentations.Clear();
        public IEnumerator GetEnumerator() => OpenPresentations.GetEnumerator();
    }

    public class Presentation
    {
        private readonly Presentations Owner;

        internal Presentation(Presentations owner, string fileName)
        {
            Owner = owner;
            FullName = fileName;
            using (var zip = ZipFile.OpenRead(fileName))
            {
                var count = zip.Entries.Count(e => Regex.IsMatch(e.FullName, @"^ppt/slides/slide\d+\.xml$"));
                for (int number = 1; number <= count; number++)
                {
                    var notes = zip.GetEntry($"ppt/notesSlides/notesSlide{number}.xml");
                    string text = null;
                    if (notes != null)
                    {
                        using (var stream = notes.Open())
                        {
                            text = string.Join("", XDocument.Load(stream).Descendants().Where(x => x.Name.LocalName == "t").Select(x => x.Value));
                        }
                    }
                    Slides.Add(new Slide(number, text));
                }
            }
            SlideShowSettings = new SlideShowSettings(this);
        }

        public string FullName { get; }
        public Slides Slides { get; } = new Slides();
        public SlideShowSettings SlideShowSettings { get; }
        public SlideShowWindow SlideShowWindow { get; internal set; }
        public void Close() => Owner.Remove(this);
    }

    public class Slides : IEnumerable
    {
        private readonly List<Slide> Items = new List<Slide>();
        public int Count => Items.Count;
        public Slide this[int index] => Items[index - 1];
        internal void Add(Slide slide) => Items.Add(slide);
        public IEnumerator GetEnumerator() => Items.GetEnumerator();
    }

    public class Slide
    {
        internal Slide(int number, string notes)
        {
            SlideNumber = number;
            HasNotesPage = notes == null ? MsoTriState.msoFalse : MsoTriState.msoTrue;
            NotesPage = new SlideRange(notes);
        }

        public int SlideNumber { get; }
        public int SlideIndex => SlideNumber;
        public MsoTriState HasNotesPage { get; }
        public SlideRange NotesPage { get; }
    }

    public class SlideRange
    {
        internal SlideRange(string notes)
        {
            if (notes != null) Shapes.Add(new Shape(notes));
        }

        public List<Shape> Shapes { get; } = new List<Shape>();
    }

    public class Shape
    {
        internal Shape(string text) { TextFrame = new TextFrame { TextRange = new TextRange { Text = text } }; }
        public MsoShapeType Type => MsoShapeType.msoPlaceholder;
        public MsoTriState HasTextFrame => MsoTriState.msoTrue;
        public TextFrame TextFrame { get; }
    }

    public class TextFrame
    {
        public TextRange TextRange { get; internal set; }
    }

    public class TextRange
    {
        public string Text { get; set; }
    }

    public class SlideShowSettings
    {
        private readonly Presentation Presentation;
        internal SlideShowSettings(Presentation presentation) { Presentation = presentation; }
        public PpSlideShowType ShowType { get; set; } = PpSlideShowType.ppShowTypeSpeaker;

        /// <summary>Starts the show on the first slide, or keeps the running one.</summary>
        public SlideShowWindow Run()
        {
            return Presentation.SlideShowWindow ?? (Presentation.SlideShowWindow = new SlideShowWindow(Presentation));
        }
    }

    public class SlideShowWindow
    {
        internal SlideShowWindow(Presentation presentation) { View = new SlideShowView(presentation); }
        public SlideShowView View { get; }
        public void Activate() { }
    }

    public class SlideShowView
    {
        private readonly Presentation Presentation;
        private int Current = 1;
        internal SlideShowView(Presentation presentation) { Presentation = presentation; }
        public Slide Slide => Presentation.Slides[Current];
        public void GotoSlide(int index, MsoTriState resetSlide) { _ = Presentation.Slides[index]; Current = index; }
    }
}
