/*
 * State of one tutorial guide as TouristGuideManager stores it; HasUse (1) means the guide is
 * done. A guide never shown has state 0.
 */

public enum TouristGuideState
{
    HasUse = 1,
}
