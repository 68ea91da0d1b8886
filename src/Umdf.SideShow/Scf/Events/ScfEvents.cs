/*
 * Base SCF event that adds previous and target page ids to the application event header, plus a
 * context-menu event that also carries the previous item, the menu page and the menu item ids. At
 * each level, WriteEventData writes that level's fields after the base fields. EventDataSize at
 * each level reports the total payload size, and ApplicationEvent writes it into the header.
 * SerializeObject and DeserializeObject follow the same order, base first, for the internal binary
 * form.
 */
using Umdf.SideShow.Events;
using System;
using System.IO;

namespace Umdf.SideShow.Scf.Events
{
    /// <summary>
    /// Base class for SCF events. Inherit this to add support for other SCF events
    /// </summary>
    public abstract class ScfEvent : ApplicationEvent
    {
        /// <summary>
        /// Size in bytes of the two page ids: 8.
        /// </summary>
        protected const uint ScfEventSize = sizeof(uint)*2;

        uint _previousPage; 
        uint _targetPage;

        protected ScfEvent() { }

        protected ScfEvent(Guid applicationId, Guid endpointId, 
            int eventId, uint previousPage, uint targetPage) :
            base(applicationId, endpointId, eventId)
        {
            _previousPage = previousPage;
            _targetPage = targetPage;
        }


        /// <summary>
        /// Gets the ID of the page that was displayed previously.
        /// </summary>
        public uint PreviousPage
        {
            get { return _previousPage; }
        }


        /// <summary>
        /// Gets the ID of the target page.
        /// </summary>
        public uint TargetPage
        {
            get { return _targetPage; }
        }

        protected override int EventDataSize
        {
	        // Two uint page ids make 8 bytes of event-specific data. With ApplicationEventSize
	        // (44), ApplicationEvent writes 52 as the total size.
	        get { return sizeof(uint) * 2; }
        }
        
        /// <summary>
        /// See ApplicationEvent class
        /// </summary>
        protected override void WriteEventData(Stream s)
        {
            // The header must come first (total size, application and endpoint GUIDs, event id,
            // payload size), then the pages, because this order is the wire layout.
            base.WriteEventData(s);
            BinaryWriter writer = new BinaryWriter(s);

            writer.Write(_previousPage);
            writer.Write(_targetPage);

        }

        protected internal override void DeserializeObject(BinaryReader reader)
        {
            base.DeserializeObject(reader);
            _previousPage = reader.ReadUInt32();
            _targetPage = reader.ReadUInt32();
        }


        protected internal override void SerializeObject(BinaryWriter writer)
        {
            base.SerializeObject(writer);
            writer.Write(_previousPage);
            writer.Write(_targetPage);
        }

    }

    /// <summary>
    /// Context-menu event, always created with event id 3.
    /// </summary>
    public class ScfContextMenuEvent : ScfEvent
    {
        uint _previousItemId;
        uint _menuPage;
        uint _menuItemId;

        public ScfContextMenuEvent(BinaryReader reader)
        {
            DeserializeObject(reader);
        }

        /// <summary>
        /// Fields are assigned in a different order here, but they are always written and read as
        /// previous item, menu page, menu item.
        /// </summary>
        public ScfContextMenuEvent(Guid applicationId, Guid endpointId,
            uint previousPage, uint targetPage, uint previousItemId, uint menuPage, uint menuItemId) :
            base(applicationId, endpointId, 3, previousPage, targetPage)
        {
            _previousItemId = previousItemId;
            _menuItemId = menuItemId;
            _menuPage = menuPage;
        }

        public uint PreviousItemId
        {
            get { return _previousItemId; }
        }

        public uint MenuPage
        {
            get { return _menuPage; }
        }

        public uint MenuItemId
        {
            get { return _menuItemId; }
        }

        protected override int EventDataSize
        {
            get
            {
                // 8 bytes of pages plus 12 bytes for three uints gives 20, so the header carries
                // 20 + 44 = 64.
                return base.EventDataSize + sizeof(uint) * 3;
            }
        }

        protected override void WriteEventData(Stream s)
        {
            base.WriteEventData(s);
            BinaryWriter writer = new BinaryWriter(s);
            // These fields follow the page ids; the reader on the other side depends on this
            // order.
            writer.Write(_previousItemId);
            writer.Write(_menuPage);
            writer.Write(_menuItemId);
        }

        protected internal override void DeserializeObject(BinaryReader reader)
        {
            // Must stay in step with SerializeObject, field by field.
            base.DeserializeObject(reader);
            _previousItemId = reader.ReadUInt32();
            _menuPage = reader.ReadUInt32();
            _menuItemId = reader.ReadUInt32();
        }

        protected internal override void SerializeObject(BinaryWriter writer)
        {
            base.SerializeObject(writer);
            writer.Write(_previousItemId);
            writer.Write(_menuPage);
            writer.Write(_menuItemId);
        }
    }
}
