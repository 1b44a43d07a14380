/*
 * Shows badge progress. Each enable waits one frame, colors each badge sprite by whether
 * BadgeManager reports it complete, and writes a count line.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Pairs a badge id with the sprite that shows it; it is serializable so the array can be edited in
/// the inspector.
/// </summary>
[System.Serializable]
public class MenuBadgeInfo
{
    public BadgeID badgeID;
    public UISprite badgeSprite;
}

public class MenuBadgeHandler : MonoBehaviour
{
    public MenuBadgeInfo []badges;
    public Color completeColor;
    public Color incompleteColor;
    public UILabel descLabel;
    public string firstString;
    public string secondString;

    void OnEnable()
    {
        descLabel.SetFont();
        StartCoroutine(InitializeBadges());
    }

    private IEnumerator InitializeBadges()
    {
        yield return null;

        int numBadges = 0;

        firstString = Elrinex_CoopTheGoon.Localization.Globalizer.GetLocalizedPhrase("badge_of");
        secondString = Elrinex_CoopTheGoon.Localization.Globalizer.GetLocalizedPhrase("badge_collected");

        foreach (MenuBadgeInfo badge in badges)
        {
            if (BadgeManager.GetCompleted(badge.badgeID))
            {
                ++numBadges;
                badge.badgeSprite.color = completeColor;
            }
            else
            {
                badge.badgeSprite.color = incompleteColor;
            }
        }
        // With 3 of 8 badges done, the text is '3', then the localized 'badge_of' phrase, then
        // '8', then the 'badge_collected' phrase.
        descLabel.text = numBadges.ToString() + firstString + badges.Length.ToString() + secondString;
    }
}
