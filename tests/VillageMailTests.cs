using UnityEngine;
using UnityEngine.Localization;
using Xunit;

// Mail: the mailbox opens the mail menu; reading a news item or a letter marks it read in the save.
public class VillageMailTests : GameTest
{
    static SaveStateManager Save => SaveStateManager.instance;

    static News News(int id)
    {
        var news = ScriptableObject.CreateInstance<News>();
        news.id = id;
        news.newsName = "News" + id;
        news.localizedNews = new LocalizedString("Mail", "News" + id);
        return news;
    }

    static Letter Letter(int id)
    {
        var letter = ScriptableObject.CreateInstance<Letter>();
        letter.id = id;
        letter.letterName = "Letter" + id;
        letter.localizedLetter = new LocalizedString("Mail", "Letter" + id);
        letter.localizedSender = new LocalizedString("Mail", "Sender" + id);
        letter.localizedRecipient = new LocalizedString("Mail", "Recipient" + id);
        return letter;
    }

    [Fact]
    public void ReadingMailFromTheMailboxMarksEachItemRead()
    {
        StartingScreenScene.BuildPersistentManagers();
        Save.SetTutorialStatus(TutorialTypes.VillageUpgrade, true);
        Save.DiscoverNews(1);
        Save.DiscoverLetter(15);
        VillageScene village = VillageScene.Create();
        MailSystemUIManager mail = village.ui.mailSystemUI;
        mail.newsDatabase.news.AddRange(new[] { News(0), News(1), News(2) });
        mail.letterDatabase.letters.AddRange(new[] { Letter(15), Letter(23) });
        Mailbox mailbox = village.AddMailbox();
        village.Activate();
        EngineLoop.Step(1f / 60f);
        EngineLoop.Step(1f / 60f);
        Assert.True(mailbox.animator.GetCurrentAnimatorStateInfo(0).IsName("NewMail"));

        // Select on the mailbox opens the menu on the news tab (news 0, discovered on entry, and news 1),
        // showing the first item, which is then read.
        village.manager.SetSelectedBuilding(0);
        VillageMenus.Select(village);
        mail.TransitionFinished(); // end of the Show animation
        EngineLoop.Step(1f / 60f);
        Assert.True(mail.options[2].isDeactivated);
        Assert.Equal("News0", mail.newspaperText.text);
        Assert.True(Save.IsNewsRead(0));
        Assert.False(Save.IsNewsRead(1));

        // Down shows the next one.
        village.manager.MoveSelectorDown();
        Assert.Equal("News1", mail.newspaperText.text);
        Assert.True(Save.IsNewsRead(1));

        // The right trigger turns to the letters tab and opens its first letter.
        VillageMenus.RightTrigger(village);
        Assert.Equal("Letter15", mail.letterText.text);
        Assert.True(Save.IsLetterRead(15));

        // Back closes the menu (the Hide animation's end deactivates it).
        VillageMenus.Back(village);
        mail.TransitionFinished();
        Assert.False(mail.gameObject.activeSelf);
        AssertNoScriptExceptions();
    }
}
