/*
 * Asset for one mail letter: identifying id and name, background sprite and text color, plain and
 * localized recipient, body and sender text, and an unread flag.
 */
using UnityEngine;
using UnityEngine.Localization;

[CreateAssetMenu(fileName = "Letter", menuName = "MailSystem/Letter")]
public class Letter : ScriptableObject
{
    public int id;
    public string letterName;
    public Sprite letterBackground;

    public string letterRecipient;
    public string letterSender;
    public Color textColor;

    [TextArea(1, 35)]
    public string letterText;
    public LocalizedString localizedRecipient;
    public LocalizedString localizedLetter;
    public LocalizedString localizedSender;

    public bool isUnread;
}
