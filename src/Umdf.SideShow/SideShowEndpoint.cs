/*
 * An endpoint, identified by a Guid, that holds content items keyed by their uint id and notifies
 * listeners when content is added, removed or cleared. It travels as its base fields, the 16-byte
 * id, a count, and each content's full type name followed by that content's own fields. Reading
 * rebuilds each item through its BinaryReader constructor.
 */
using System;
using System.IO;
using System.Collections.Generic;

using Umdf.SideShow.Contents;

namespace Umdf.SideShow
{
    public class SideShowEndpoint : SideShowObject
    {
        public const string ScfFormat = "A9A5353F-2D4B-47ce-93EE-759F3A7DDA4F";
        public const string ICalFormat = "4DFF36B5-9DDE-4F76-9A2A-96435047063D";

        public static readonly Guid ScfFormatId = Guid.Parse(ScfFormat);
        public static readonly Guid ICalFormatId = Guid.Parse(ICalFormat);

        private Guid _id;
        /// <summary>
        /// Maps content id to item, so one endpoint holds at most one item per id.
        /// </summary>
        private Dictionary<uint, Content> _content;

        private EventHandler<ContentEventArgs> _contentAdded;
        public event EventHandler<ContentEventArgs> ContentAdded
        {
            add
            {
                _contentAdded += value;
            }
            remove
            {
                _contentAdded -= value;
            }
        }

        private EventHandler<ContentEventArgs> _contentRemoved;
        public event EventHandler<ContentEventArgs> ContentRemoved
        {
            add
            {
                _contentRemoved += value;
            }
            remove
            {
                _contentRemoved -= value;
            }
        }

        private EventHandler _allContentRemoved;
        public event EventHandler AllContentRemoved
        {
            add
            {
                _allContentRemoved += value;
            }
            remove
            {
                _allContentRemoved -= value;
            }
        }

        #region Interface methods

        /// <summary>
        /// Builds the endpoint entirely from the stream, including a fresh content map.
        /// </summary>
        public SideShowEndpoint(BinaryReader reader)
        {
            DeserializeObject(reader);
        }

        public SideShowEndpoint(Guid id)
        {
            _id = id;
            _content = new Dictionary<uint, Content>();
        }

        public Guid Id
        {
            get
            {
                return _id;
            }
        }

        /// <summary>
        /// Returns null when no item has the id, rather than throwing.
        /// </summary>
        public Content GetContent(uint contentId)
        {
            Content content = null;
            _content.TryGetValue(contentId, out content);
            return content;
        }

        /// <summary>
        /// An existing id is overwritten, not rejected, and ContentAdded fires either way. Adding
        /// two items with id 1 leaves the second in place and raises the event twice.
        /// </summary>
        public void AddContent(Content newContent)
        {
            if (_content.ContainsKey(newContent.Id))
            {
                _content[newContent.Id] = newContent;
            }
            else
            {
                _content.Add(newContent.Id, newContent);
            }

            OnContentAdded(newContent);
        }

        public void RemoveContent(uint contentId)
        {
            // Absent ids are ignored and raise no event. The item is taken out before handlers
            // run, so they see it already gone.
            if (_content.ContainsKey(contentId))
            {
                Content c = _content[contentId];
                _content.Remove(contentId);
                OnContentRemoved(c);
            }
        }

        /// <summary>
        /// The event fires even when the endpoint was already empty.
        /// </summary>
        public void RemoveAllContent()
        {
            _content.Clear();
            OnAllContentRemoved();
        }

        #endregion

        #region Serialization

        /// <summary>
        /// Raised synchronously after the map is updated; with no subscribers nothing happens.
        /// </summary>
        protected virtual void OnContentAdded(Content content)
        {
            if (_contentAdded != null)
            {
                _contentAdded(this, new ContentEventArgs(content));
            }
        }

        protected virtual void OnContentRemoved(Content content)
        {
            if (_contentRemoved != null)
            {
                _contentRemoved(this, new ContentEventArgs(content));
            }
        }

        protected virtual void OnAllContentRemoved()
        {
            if (_allContentRemoved != null)
            {
                _allContentRemoved(this, EventArgs.Empty);
            }
        }

        protected internal override void DeserializeObject(BinaryReader reader)
        {
            base.DeserializeObject(reader);

            _id = new Guid(reader.ReadBytes(16));

            // A duplicate id in the stream makes Dictionary.Add throw ArgumentException.
            int count = reader.ReadInt32();
            _content = new Dictionary<uint, Content>();
            for (int i = 0; i < count; i++)
            {
                string typeName = reader.ReadString();
                // Only Content subclasses that resolve from the plain FullName are built. Each
                // needs a public constructor taking a BinaryReader, which reads its own payload.
                Type t = Type.GetType(typeName);
                if (t == null || !typeof(Content).IsAssignableFrom(t))
                {
                    throw new InvalidDataException("Unexpected content type: " + typeName);
                }

                Content content = (Content)Activator.CreateInstance(t, new object[] { reader });
                _content.Add(content.Id, content);
            }
        }

        protected internal override void SerializeObject(BinaryWriter writer)
        {
            base.SerializeObject(writer);

            writer.Write(_id.ToByteArray());

            // The dictionary's enumeration order decides the write order; reading doesn't depend
            // on it because items are keyed by id.
            writer.Write(_content.Count);
            foreach (KeyValuePair<uint, Content> c in _content)
            {
                writer.Write(c.Value.GetType().FullName);
                c.Value.SerializeObject(writer);
            }
        }

        #endregion
    }
}
