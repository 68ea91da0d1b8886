/*
 * Defines a user-state enum whose single value, Available, is zero, so default(UserState) is
 * Available.
 */
namespace Umdf.ComInterop
{
    public enum UserState
    {
        Available = 0
    }
}
