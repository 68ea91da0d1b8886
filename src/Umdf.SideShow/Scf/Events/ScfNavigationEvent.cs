/*
 * Navigation event (event id 1) that carries the button pressed, and a menu-action subclass (event
 * id 2) that adds the selected item id. Each appends its fields after ScfEvent's page ids, both in
 * the event data and in the binary form. Each also raises EventDataSize by the size of the fields
 * it adds.
 */
using Umdf.SideShow.Events;
using System;
using System.IO;

namespace Umdf.SideShow.Scf.Events
{
    public class ScfNavigationEvent : ScfEvent
    {
        public ScfNavigationEvent(BinaryReader reader)
        {
            DeserializeObject(reader);
        }

        /// <summary>
        /// Fixes event id 1; the protected overload lets a subclass pass its own id, as
        /// ScfMenuActionEvent does with 2.
        /// </summary>
        public ScfNavigationEvent(Guid applicationId, Guid endpointId, 
            uint previousPage, uint targetPage, ScfButton button) :
            this(applicationId, endpointId, 1, previousPage, targetPage, button)
        {
        }

        /// <summary>
        /// Parameterless constructor for subclasses that fill themselves from a stream.
        /// </summary>
        protected ScfNavigationEvent()
        {

        }

        protected ScfNavigationEvent(Guid applicationId, Guid endpointId,
            int eventId, uint previousPage, uint targetPage, ScfButton button)
            : base(applicationId, endpointId, eventId, previousPage, targetPage)
        {
            _button = button;
        }

        public ScfButton Button
        {
            get { return _button; }
        }

        /// <summary>
        /// Adds up ScfEvent's page size itself instead of calling base.EventDataSize: 4 bytes for
        /// the button plus 8 for the pages, 12 in total. If ScfEvent's payload grows, this has to
        /// change too.
        /// </summary>
        protected override int EventDataSize
        {
            get
            {
                // Event data is [Base Event Data (ScfEvent)], [ScfButton]
                return sizeof(uint) + sizeof(uint) * 2;
            }
        }

        protected override void WriteEventData(Stream s)
        {
            base.WriteEventData(s);
            BinaryWriter writer = new BinaryWriter(s);
            // Written as a uint here but as an int in SerializeObject; both take 4 bytes.
            writer.Write((uint)_button);
        }

        protected internal override void DeserializeObject(BinaryReader reader)
        {
            base.DeserializeObject(reader);
            _button = (ScfButton)reader.ReadInt32();
        }

        protected internal override void SerializeObject(BinaryWriter writer)
        {
            base.SerializeObject(writer);
            writer.Write((int)_button);
        }

        ScfButton _button;
    }

    public class ScfMenuActionEvent : ScfNavigationEvent
    {
        public ScfMenuActionEvent(BinaryReader reader)
        {
            DeserializeObject(reader);
        }

        /// <summary>
        /// Fixes event id 2, passed through the protected navigation constructor.
        /// </summary>
        public ScfMenuActionEvent(Guid applicationId, Guid endpointId,
            uint previousPage, uint targetPage, ScfButton button, uint itemId) :
            base(applicationId, endpointId, 2, previousPage, targetPage, button)
        {
            _itemId = itemId;
        }

        public uint ItemId
        {
            get { return _itemId; }
        }

        protected override int EventDataSize
        {
            get
            {
                // 12 bytes from the navigation event plus 4 for the item id gives 16, so the
                // header total is 60.
                return base.EventDataSize + sizeof(uint);
            }
        }

        protected override void WriteEventData(Stream s)
        {
            base.WriteEventData(s);

            BinaryWriter writer = new BinaryWriter(s);
            writer.Write(_itemId);
        }

        protected internal override void DeserializeObject(BinaryReader reader)
        {
            base.DeserializeObject(reader);
            _itemId = reader.ReadUInt32();
        }

        protected internal override void SerializeObject(BinaryWriter writer)
        {
            base.SerializeObject(writer);
            writer.Write(_itemId);
        }

        uint _itemId;
    }
}
