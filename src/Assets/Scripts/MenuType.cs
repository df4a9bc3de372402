/*
 * Enumerates the menu kinds (none, settings or pop-up), stored as one byte.
 */
namespace IxdaRel
{
    public enum MenuType : byte { None = 0, Settings = 1, PopUp = 2 };
}
