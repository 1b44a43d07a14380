/*
 * Plain serializable data holder with four string fields and one integer field.
 */
using System;
[Serializable]
public class BadgeInfo
{
    public string spriteName;

    public string headerLocalizeString;

    public string descriptionLocalizeString;

    public string pictureLocalizeString;

    public int minScoreInterval;
}
