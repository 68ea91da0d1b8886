/*
 * Two retrieval modes for a property store, valued 0 and 1 in declaration order.
 */
namespace Umdf.ComInterop
{
    public enum _WDF_PROPERTY_STORE_RETRIEVE_FLAGS
    {
        WdfPropertyStoreNormal,
        WdfPropertyStoreCreateIfMissing
    }
}
