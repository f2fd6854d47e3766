namespace SpyTrackdown.Models.Locations
{
    /// <summary>
    /// The values index Node.travelOptions and name the travel voice-over clips.
    /// </summary>
    public enum TravelTypes
    {
        MOTORCYCLE = 0,
        CAR = 1,
        HELICOPTER = 2,
        JET = 3
    }
}
