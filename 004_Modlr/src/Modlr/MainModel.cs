/*
 * Plain data holders for screens, the things placed on them and the things of a model. A
 * ThingOnScreen records its pixel box and refers to its screen and its model thing only through
 * string ids in idScreen and idThingInModel; nothing here resolves those ids. Each list is created
 * with its owner and exposed without a setter, so it is never null and callers fill it by adding
 * items.
 */
using System.Collections.Generic;
using Eco.Handles;

namespace Modlr
{
    public class Screen
    {
        public string presentationname;
        public string id;
        /// <summary>
        /// Getter only: callers add to this list rather than replace it, and it starts out empty,
        /// not null.
        /// </summary>
        public List<ThingOnScreen> ThingOnScreen { get { return _ThingOnScreen; } }
        private List<ThingOnScreen> _ThingOnScreen = new List<ThingOnScreen>();
        public byte[] image;

        public string exceptions;

        public string kindofscreen;
    }

    public class ThingOnScreen
    {
        public string presentationname;
        public string id;
        public string kind;

        /// <summary>
        /// Position and size are plain ints with no range checks, so negative or zero values are
        /// stored as given.
        /// </summary>
        public int x;
        public int y;
        public int width;
        public int height;
        /// <summary>
        /// Holds only the id text of the related model thing; no reference is kept, so a changed id
        /// is not followed here.
        /// </summary>
        public string idThingInModel;
        public string idScreen;
        /// <summary>
        /// Starts empty and cannot be replaced, only added to or cleared.
        /// </summary>
        public List<TelmeVan.CommentFromCloud> CommentFromCloud { get { return _CommentFromCloud; } }
        private List<TelmeVan.CommentFromCloud> _CommentFromCloud = new List<TelmeVan.CommentFromCloud>();
    }


    public class ThingInModel
    {
        public string presentationname;
        public string id;
        public string kind;
        public string CodeComments;

        public string Documentation;
        public string DocumentationHtml;
    }

}
