/*
 * Asset for one news item: id, name, plain and localized text, and an unread flag.
 */
using UnityEngine;
using UnityEngine.Localization;

[CreateAssetMenu(fileName = "News", menuName = "MailSystem/News")]
public class News : ScriptableObject
{
    public int id;
    public string newsName;

    [TextArea(1, 35)]
    public string newsText;
    public LocalizedString localizedNews;

    public bool isUnread;
}
