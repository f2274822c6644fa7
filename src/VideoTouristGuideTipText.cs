/*
 * Guide indexes of the video-poker lobby tutorial. VideoPuker is the opening yes/no tip, the same
 * step as StartTipTouristyUICtrl's index 4. SimpleVideoPuker points at the first game, the same
 * step as VideoPukerTypeSelect's guide 2, which also ends by opening the first level.
 */

public enum VideoTouristGuideTipText
{
    SimpleVideoPuker = 2,
    VideoPuker = 4,
}
