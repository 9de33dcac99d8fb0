/*
 * Asset for one secret entry: id, name, plain and localized text, and an unread flag.
 */
using UnityEngine;
using UnityEngine.Localization;

[CreateAssetMenu(fileName = "Secret", menuName = "MailSystem/Secret")]
public class Secret : ScriptableObject
{
    public int id;
    public string secretName;

    [TextArea(1, 35)]
    public string secretText;
    public LocalizedString localizedSecret;

    public bool isUnread;
}
