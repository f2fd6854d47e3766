namespace SpyTrackdown.Models.Criminals
{
    // Declared for Sandbox's using; nothing in it is called.
}
