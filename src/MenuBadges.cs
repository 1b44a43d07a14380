/*
 * A menu that also records a tracking event each time it is shown.
 */
using UnityEngine;

public class MenuBadges : Menu
{
    public override void Show()
    {
        base.Show();

        Tracking.Track(Tracking.Point.BadgesViewed);
    }
}
