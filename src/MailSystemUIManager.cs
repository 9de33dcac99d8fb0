using System.Collections;
using System.Collections.Generic;
using FMODUnity;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Localization.Components;
using UnityEngine.UI;


public class MailSystemUIManager : MenuUIOptionManager
{
    public List<Letter> letters = new List<Letter>();
    public List<Secret> secrets = new List<Secret>();
    public List<News> news = new List<News>();

    public VillageManager villageManager;
    public Image backgroundImage;
    public TextMeshProUGUI pageNumberText;
    public GameObject turnPageRightButton;
    public GameObject turnPageLeftButton;
    public Animator animator;
    public Sprite newspaperBackground;
    public Sprite secretBackground;
    /// <summary>
    /// The options list and unreadMailIndicators are indexed up to this count, so both need at
    /// least 12 entries.
    /// </summary>
    private int amountPerPage = 12;
    private int currentPage = 0;
    private int pageAmount;
    private bool isInitialized = false;
    private bool isHiding = false;
    public MailType currentMenuSelected = MailType.News;
    public TextMeshProUGUI newspaperText;
    public TextMeshProUGUI letterRecipientText;
    public TextMeshProUGUI letterSenderText;
    public TextMeshProUGUI letterText;
    public TextMeshProUGUI secretText;
    public GameObject newspaperStructure;
    public GameObject letterStructure;
    public GameObject secretStructure;
    public NewsDatabase newsDatabase;
    public LetterDatabase letterDatabase;
    public SecretDatabase secretsDatabase;
    //indicadores de que há novidades nas correspondências
    public List<GameObject> unreadMailIndicators = new List<GameObject>();
    public Scrollbar newsScrollBar;
    public ScrollRect newsScrollRect;
    public Scrollbar lettersScrollBar;
    public ScrollRect lettersScrollRect;
    public Scrollbar secretsScrollBar;
    public ScrollRect secretsScrollRect;
    /// <summary>
    /// Measured in scrollbar units per unscaled second, where 1 is the full length.
    /// </summary>
    public float scrollingSpeed = 2f;

    /// <summary>
    /// Null when no scroll is running. This is only set by ScrollUp, ScrollDown and CancelScroll.
    /// </summary>
    private Coroutine scrollingCoroutine = null;

    public bool IsThereAnyUnreadMail()
    {
        // Rebuilding the lists here also resets the tab to News and the page to 0, and refreshes
        // the slot texts. Any caller of this check therefore also resets the menu state.
        InitializeMenu();

        bool hasUnreadMail = false;

        //Manda todas as correspondências para o inicializador para checar se foram lidas ou não
        for (int i = 0; i < news.Count; i++)
        {
            if (!SaveStateManager.instance.IsNewsRead(news[i].id))
            {
                news[i].isUnread = true ;
                hasUnreadMail = true;
            }
        }

        for (int i = 0; i < letters.Count; i++)
        {
            if (!SaveStateManager.instance.IsLetterRead(letters[i].id))
            {
                letters[i].isUnread = true;
                hasUnreadMail = true;
            }
        }

        for (int i = 0; i < secrets.Count; i++)
        {
            if (!SaveStateManager.instance.IsSecretRead(secrets[i].id))
            {
                secrets[i].isUnread = true;
                hasUnreadMail = true;
            }
        }

        // The result covers all three mail types together. CheckIfThereIsNewMailLeft covers only
        // the tab currently shown.
        return hasUnreadMail;
    }

    /// <summary>
    /// This is used after marking an item read, to decide whether the village-wide new-mail marker
    /// can be hidden. It queries the save for every tab, as the mailbox's own check at Start does,
    /// so the marker stays while any tab still has unread mail.
    /// </summary>
    private bool CheckIfThereIsNewMailLeft()
    {
                for (int i = 0; i < news.Count; i++)
                {
                    if (!SaveStateManager.instance.IsNewsRead(news[i].id))
                        return true;
                }

                for (int i = 0; i < letters.Count; i++)
                {
                    if (!SaveStateManager.instance.IsLetterRead(letters[i].id))
                        return true;
                }

                for (int i = 0; i < secrets.Count; i++)
                {
                    if (!SaveStateManager.instance.IsSecretRead(secrets[i].id))
                        return true;
                }

        return false;
    }

    private void InitializeMenu()
    {
        GetDiscoveredNews();
        GetDiscoveredLetters();
        GetDiscoveredSecrets();

        currentMenuSelected = MailType.News;
        // Ceiling division gives the page count. With 12 per page, 25 items give (25 + 11) / 12 =
        // 3 pages, 12 items give 1 page, and 0 items give 0 pages. Zero falls into the single-page
        // branch, which blanks every slot.
        pageAmount = (news.Count + amountPerPage - 1) / amountPerPage;
        if(pageAmount > 1)
        {
            currentPage = 0;
            //modifica o texto de acordo com a página atual e o número de itens por página
            for (int i = 0; i < amountPerPage; i++)
            {
                // When there is more than one page, page 0 always holds a full 12 items, so
                // indexing the first amountPerPage entries stays in range.
                options[i].optionText.text = news[i + (currentPage * amountPerPage)].newsName;
                options[i].isDeactivated = false;
                if (news[i + (currentPage * amountPerPage)].isUnread)
                {
                    unreadMailIndicators[i].SetActive(true);
                }
                else
                {
                    unreadMailIndicators[i].SetActive(false);
                }
            }
            turnPageLeftButton.SetActive(true);
            turnPageRightButton.SetActive(true);
            pageNumberText.text = (currentPage + 1).ToString() + "/" + pageAmount.ToString();
        }
        else
        {
            currentPage = 0;
            for (int i = 0; i < news.Count; i++)
            {
                options[i].optionText.text = news[i + (currentPage * amountPerPage)].newsName;
                options[i].isDeactivated = false;
                if (news[i + (currentPage * amountPerPage)].isUnread)
                {
                    unreadMailIndicators[i].SetActive(true);
                }
                else
                {
                    unreadMailIndicators[i].SetActive(false);
                }
            }
            // On page 0 this starts at news.Count. Every slot from there to the end of options is
            // blanked and deactivated, so SelectMail ignores it and shows no stale entry.
            for (int i = news.Count - (currentPage * amountPerPage); i < options.Count; i++)
            {
                options[i].optionText.text = "";
                options[i].isDeactivated = true;
                unreadMailIndicators[i].SetActive(false);
            }
            turnPageLeftButton.SetActive(false);
            turnPageRightButton.SetActive(false);
            pageNumberText.text = "";
        }

        isInitialized = true;
    }

    //Checa o status de Read de todas as correspondências para colocar o indicador de correspondência não lida (só é usado quando não é a primeira vez que abre o menu na run atual)
    protected void CheckUnreadIndicators()
    {
        switch (currentMenuSelected)
        {
            case MailType.News:
                {
                    if (pageAmount > 1)
                    {
                        for (int i = 0; i < amountPerPage; i++)
                        {
                            // On the last page of a multi-page list, slots past the end of the
                            // list get no marker, and the index is not read.
                            if(i + (currentPage * amountPerPage) >= news.Count)
                            {
                                unreadMailIndicators[i].SetActive(false);
                            }
                            else if(news[i + (currentPage * amountPerPage)] == null)
                            {
                                unreadMailIndicators[i].SetActive(false);
                            }
                            else if (news[i + (currentPage * amountPerPage)].isUnread)
                            {
                                unreadMailIndicators[i].SetActive(true);
                            }
                            else
                            {
                                unreadMailIndicators[i].SetActive(false);
                            }
                        }
                    }
                    else
                    {
                        for (int i = 0; i < news.Count; i++)
                        {
                            if (i + (currentPage * amountPerPage) >= news.Count)
                            {
                                unreadMailIndicators[i].SetActive(false);
                            }
                            else if (news[i + (currentPage * amountPerPage)].isUnread)
                            {
                                unreadMailIndicators[i].SetActive(true);
                            }
                            else
                            {
                                unreadMailIndicators[i].SetActive(false);
                            }
                        }
                        // The same tail-clearing rule as in InitializeMenu: slots past the item
                        // count on a single page lose their marker.
                        for (int i = news.Count - (currentPage * amountPerPage); i < options.Count; i++)
                        {
                            unreadMailIndicators[i].SetActive(false);
                        }
                    }
                }
                break;
            case MailType.Letter:
                {
                    if (pageAmount > 1)
                    {
                        for (int i = 0; i < amountPerPage; i++)
                        {
                            if (i + (currentPage * amountPerPage) >= letters.Count)
                            {
                                unreadMailIndicators[i].SetActive(false);
                            }
                            else if (letters[i + (currentPage * amountPerPage)] == null)
                            {
                                unreadMailIndicators[i].SetActive(false);
                            }
                            else if (letters[i + (currentPage * amountPerPage)].isUnread)
                            {
                                unreadMailIndicators[i].SetActive(true);
                            }
                            else
                            {
                                unreadMailIndicators[i].SetActive(false);
                            }
                        }
                    }
                    else
                    {
                        for (int i = 0; i < letters.Count; i++)
                        {
                            if (i + (currentPage * amountPerPage) >= letters.Count)
                            {
                                unreadMailIndicators[i].SetActive(false);
                            }
                            else if (letters[i + (currentPage * amountPerPage)].isUnread)
                            {
                                unreadMailIndicators[i].SetActive(true);
                            }
                            else
                            {
                                unreadMailIndicators[i].SetActive(false);
                            }
                        }
                        for (int i = letters.Count - (currentPage * amountPerPage); i < options.Count; i++)
                        {
                            unreadMailIndicators[i].SetActive(false);
                        }
                    }
                }
                break;
            case MailType.Secret:
                {
                    if (pageAmount > 1)
                    {
                        for (int i = 0; i < amountPerPage; i++)
                        {
                            if (i + (currentPage * amountPerPage) >= secrets.Count)
                            {
                                unreadMailIndicators[i].SetActive(false);
                            }
                            else if (secrets[i + (currentPage * amountPerPage)] == null)
                            {
                                unreadMailIndicators[i].SetActive(false);
                            }
                            else if (secrets[i + (currentPage * amountPerPage)].isUnread)
                            {
                                unreadMailIndicators[i].SetActive(true);
                            }
                            else
                            {
                                unreadMailIndicators[i].SetActive(false);
                            }
                        }
                    }
                    else
                    {
                        for (int i = 0; i < secrets.Count; i++)
                        {
                            if (i + (currentPage * amountPerPage) >= secrets.Count)
                            {
                                unreadMailIndicators[i].SetActive(false);
                            }
                            else if (secrets[i + (currentPage * amountPerPage)].isUnread)
                            {
                                unreadMailIndicators[i].SetActive(true);
                            }
                            else
                            {
                                unreadMailIndicators[i].SetActive(false);
                            }
                        }
                        for (int i = secrets.Count - (currentPage * amountPerPage); i < options.Count; i++)
                        {
                            unreadMailIndicators[i].SetActive(false);
                        }
                    }
                }
                break;
        }
    }

    protected void GetDiscoveredNews()
    {
        news.Clear();
        for (int i = 0; i < newsDatabase.news.Count; i++)
        {
            if(SaveStateManager.instance.IsNewsDiscovered(newsDatabase.news[i].id))
            {
                // Each discovered entry is instantiated as a copy of the database asset. The
                // runtime isUnread flag is then written to the copy, not to the database asset.
                // The lists are rebuilt from scratch each time, so the copies never pile up as
                // duplicates.
                news.Add(Object.Instantiate(newsDatabase.news[i]));
            }
        }
    }

    protected void GetDiscoveredLetters()
    {
        letters.Clear();
        for (int i = 0; i < letterDatabase.letters.Count; i++)
        {
            if (SaveStateManager.instance.IsLetterDiscovered(letterDatabase.letters[i].id))
            {
                letters.Add(Object.Instantiate(letterDatabase.letters[i]));
            }
        }
    }

    protected void GetDiscoveredSecrets()
    {
        secrets.Clear();
        for (int i = 0; i < secretsDatabase.secrets.Count; i++)
        {
            if (SaveStateManager.instance.IsSecretDiscovered(secretsDatabase.secrets[i].id))
            {
                secrets.Add(Object.Instantiate(secretsDatabase.secrets[i]));
            }
        }
    }

    public void ShowMenu()
    {
        //Quando o menu for aberto pela primeira vez, é inicializado apenas para ficar mais rápido de abrir
        if (!isInitialized)
        {
            InitializeMenu();
        }
        else
        {
            CheckUnreadIndicators();
        }
        gameObject.SetActive(true);
        // isChangingScene stays true until TransitionFinished runs at the end of the show or hide
        // animation.
        isChangingScene = true;
        animator.Play("Show");
    }

    public override void OnCancel(InputAction.CallbackContext context)
    {
        base.OnCancel(context);
        HideMenu(); //Esconde o menu
    }

    public void HideMenu()
    {
        isChangingScene = true;
        isHiding = true;
        animator.Play("Hide");
    }

    public void TransitionFinished()
    {
        isChangingScene = false;
        // Only a hide deactivates the object. After a show, the menu stays active and only the
        // transition flag is cleared.
        if (isHiding) //Desativa o Menu caso seja chamado para ser escondido (evita problemas no Show)
        {
            isHiding = false;
            gameObject.SetActive(false);
        }
    }

    public override void SetSelectedOption(int index)
    {
        // Choosing the slot already selected does nothing: no sound and no reload of the text. The
        // tab-change and page-turn methods call SelectMail themselves for this reason, since their
        // SetSelectedOption(0) may return early.
        if (currentIndex == index)
            return;

        // -1 means no slot is selected yet. Slot 0 is used instead so the deselect below has a
        // valid index.
        if (currentIndex == -1)
            currentIndex = 0;

        // While the gamepad flag is set, the hover sound here is skipped once and the flag is
        // cleared. The gamepad move methods play their own sound.
        if (!selectedByGamepad)
        {
            soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_HoverUp");
        }
        else
        {
            selectedByGamepad = false;
        }
        options[currentIndex].ToggleSelection(false);
        currentIndex = index;
        options[currentIndex].ToggleSelection(true);
        // Selecting a slot opens the mail right away, and that marks it as read.
        SelectMail(currentIndex);
        selector.transform.position = new Vector3(selector.transform.position.x, options[currentIndex].transform.position.y, 0);
    }

    public override void MoveCursorUp()
    {
        // The cursor wraps around, so moving up from slot 0 goes to the last option even if that
        // slot is blank. SelectMail ignores blank slots, so the text shown does not change.
        if(currentIndex - 1 < 0)
        {
            SetSelectedOption(options.Count - 1);
        }
        else
        {
            SetSelectedOption(currentIndex - 1);
        }
        selectedByGamepad = true;
        soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_HoverUp"); 
        SelectMail(currentIndex);
    }

    public override void MoveCursorDown()
    {
        // Moving down from the last option wraps to slot 0.
        if (currentIndex + 1 >= options.Count)
        {
            SetSelectedOption(0);
        }
        else
        {
            SetSelectedOption(currentIndex + 1);
        }
        selectedByGamepad = true;
        soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_HoverDown");
        SelectMail(currentIndex);
    }

    /// <summary>
    /// Left and right only play a sound here, and only when there is more than one page. The page
    /// itself is changed by TurnPageLeft and TurnPageRight.
    /// </summary>
    public override void MoveCursorLeft()
    {
        if(pageAmount > 1)
            soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_HoverLeft");
    }

    public override void MoveCursorRight()
    {
        if (pageAmount > 1)
            soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_HoverRight");
    }

    public override void ScrollUp()
    {
        // The running scroll is stopped before a new one starts, so that only one coroutine moves
        // the scrollbar at a time.
        if (scrollingCoroutine != null)
        {
            StopCoroutine(scrollingCoroutine);
        }
        scrollingCoroutine = StartCoroutine(ScrollDescUp());
    }

    public override void ScrollDown()
    {
        if (scrollingCoroutine != null)
        {
            StopCoroutine(scrollingCoroutine);
        }
        scrollingCoroutine = StartCoroutine(ScrollDescDown());
    }

    /// <summary>
    /// The handle is cleared so that later calls do not try to stop a coroutine that has already
    /// been stopped.
    /// </summary>
    public void CancelScroll()
    {
        if (scrollingCoroutine != null)
        {
            StopCoroutine(scrollingCoroutine);
            scrollingCoroutine = null;
        }
    }

    public void SelectMail(int index)
    {
        // Blank slots past the end of the list are deactivated. Picking one leaves the text shown
        // before and does not mark anything read.
        if (options[index].isDeactivated)
            return;

        // Scrolling is stopped before the view is reset to the top (normalized position 1).
        // Otherwise a running scroll coroutine would keep moving the new text.
        CancelScroll();

        switch (currentMenuSelected)
        {
            case MailType.News:
                {
                    for (int i = 0; i < options.Count; i++)
                    {
                        if (i == index)
                        {
                            // The slot index plus currentPage * 12 gives the item's index in the
                            // list. For example, slot 3 on page 2 (currentPage 1) maps to
                            // news[15].
                            newspaperText.text = news[i + (currentPage * amountPerPage)].localizedNews.GetLocalizedString();
                            newsScrollRect.verticalNormalizedPosition = 1f;
                            // The item is marked read in both the save and the local copy, so the
                            // marker stays off whether it is later read from the save or from the
                            // copy.
                            SaveStateManager.instance.MarkNewsAsRead(news[i + (currentPage * amountPerPage)].id);
                            news[i + (currentPage * amountPerPage)].isUnread = false;
                            unreadMailIndicators[i].SetActive(false);
                            // The village new-mail marker is hidden only once no tab has unread
                            // items left.
                            if (!CheckIfThereIsNewMailLeft())
                            {
                                villageManager.HideNewMail();
                            }
                            currentIndex = i;
                        }
                    }
                }
                break;
            case MailType.Letter:
                {
                    for (int i = 0; i < options.Count; i++)
                    {
                        if (i == index)
                        {
                            letterText.text = letters[i + (currentPage * amountPerPage)].localizedLetter.GetLocalizedString();
                            letterSenderText.text = letters[i + (currentPage * amountPerPage)].localizedSender.GetLocalizedString();
                            letterRecipientText.text = letters[i + (currentPage * amountPerPage)].localizedRecipient.GetLocalizedString();
                            // Each letter carries its own background and text color, so switching
                            // between letters restyles the page. The news and secret tabs use a
                            // fixed sprite, set when their tab is opened.
                            backgroundImage.sprite = letters[i + (currentPage * amountPerPage)].letterBackground;
                            letterText.color = letters[i + (currentPage * amountPerPage)].textColor;
                            letterSenderText.color = letters[i + (currentPage * amountPerPage)].textColor;
                            letterRecipientText.color = letters[i + (currentPage * amountPerPage)].textColor;
                            lettersScrollRect.verticalNormalizedPosition = 1f;
                            SaveStateManager.instance.MarkLetterAsRead(letters[i + (currentPage * amountPerPage)].id);
                            letters[i + (currentPage * amountPerPage)].isUnread = false;
                            unreadMailIndicators[i].SetActive(false);
                            if (!CheckIfThereIsNewMailLeft())
                            {
                                villageManager.HideNewMail();
                            }
                            currentIndex = i;
                        }
                    }
                }
                break;
            case MailType.Secret:
                {
                    for (int i = 0; i < options.Count; i++)
                    {
                        if (i == index)
                        {
                            secretText.text = secrets[i + (currentPage * amountPerPage)].localizedSecret.GetLocalizedString();
                            secretsScrollRect.verticalNormalizedPosition = 1f;
                            SaveStateManager.instance.MarkSecretAsRead(secrets[i + (currentPage * amountPerPage)].id);
                            secrets[i + (currentPage * amountPerPage)].isUnread = false;
                            unreadMailIndicators[i].SetActive(false);
                            if (!CheckIfThereIsNewMailLeft())
                            {
                                villageManager.HideNewMail();
                            }
                            currentIndex = i;
                        }
                    }
                }
                break;
        }
    }

    public void ChangeCurrentMenuSelected(int index)
    {
        if (index == 0) //News
        {
            currentMenuSelected = MailType.News;
            newsScrollRect.verticalNormalizedPosition = 1f;
            letterStructure.gameObject.SetActive(false);
            secretStructure.gameObject.SetActive(false);
            newspaperStructure.gameObject.SetActive(true);
            backgroundImage.sprite = newspaperBackground;
        }
        else if (index == 1) //Letters
        {
            // Choosing an empty letters tab is ignored entirely, and the current tab, page and
            // selection stay as they were.
            if (letters.Count == 0) //Se não tiver nenhuma letter, não troca de aba
            {
                return;
            }
            lettersScrollRect.verticalNormalizedPosition = 1f;
            currentMenuSelected = MailType.Letter;
            secretStructure.gameObject.SetActive(false);
            newspaperStructure.gameObject.SetActive(false);
            letterStructure.gameObject.SetActive(true);
        }
        else //Secrets
        {
            // The same applies to an empty secrets tab. The news tab has no such check, so it
            // opens even when empty.
            if (secrets.Count == 0) //Se não tiver nenhuma secret, não troca de aba
            {
                return;
            }
            secretsScrollRect.verticalNormalizedPosition = 1f;
            currentMenuSelected = MailType.Secret;
            newspaperStructure.gameObject.SetActive(false);
            letterStructure.gameObject.SetActive(false);
            secretStructure.gameObject.SetActive(true);
            backgroundImage.sprite = secretBackground;
        }

        DefinePageAmount(); //ajeita a paginação de acordo com o tipo de correspondência condizente
        currentIndex = 0;
        SetSelectedOption(0); //Reseta a opção de escolha para o slot 0
        SelectMail(0); //Mostra o conteúdo dessa opção na tela de exibição
    }

    public void ChangeCurrentMenuSelectedLeft()
    {
        switch(currentMenuSelected)
        {
            case MailType.News:
                {
                    // Moving left cycles News -> Secret -> Letter -> News, and a tab with no items
                    // is skipped.
                    if(secrets.Count == 0) // Se não tiver secrets, pula pra as cartas do jornal (News <-> Letter)
                    {
                        // When both other tabs are empty, there is nowhere to go, so nothing
                        // changes.
                        if (letters.Count == 0) //só entra na sala de um deles no loop
                            return;

                        CancelScroll();
                        newsScrollRect.verticalNormalizedPosition = 1f;
                        currentMenuSelected = MailType.Letter;
                        secretStructure.gameObject.SetActive(false);
                        newspaperStructure.gameObject.SetActive(false);
                        letterStructure.gameObject.SetActive(true);
                    }
                    else //Como pular a ala de cartas também envolve pular a de secrets, pula direto do news pro secrets (News <-> Secret)
                    {
                        CancelScroll();
                        newsScrollRect.verticalNormalizedPosition = 1f;
                        currentMenuSelected = MailType.Secret;
                        newspaperStructure.gameObject.SetActive(false);
                        letterStructure.gameObject.SetActive(false);
                        secretStructure.gameObject.SetActive(true);
                        backgroundImage.sprite = secretBackground;
                    }
                }
                break;
            case MailType.Letter:
                {
                    CancelScroll();
                    lettersScrollRect.verticalNormalizedPosition = 1f;
                    currentMenuSelected = MailType.News;
                    letterStructure.gameObject.SetActive(false);
                    secretStructure.gameObject.SetActive(false);
                    newspaperStructure.gameObject.SetActive(true);
                    backgroundImage.sprite = newspaperBackground;
                }
                break;
            case MailType.Secret:
                {
                    if (letters.Count == 0) // Se não tiver letras, pula pro jornal (Secret <-> News)
                    {
                        CancelScroll();
                        secretsScrollRect.verticalNormalizedPosition = 1f;
                        currentMenuSelected = MailType.News;
                        letterStructure.gameObject.SetActive(false);
                        secretStructure.gameObject.SetActive(false);
                        newspaperStructure.gameObject.SetActive(true);
                        backgroundImage.sprite = newspaperBackground;
                    }
                    else //Como pular a ala de jornais também envolve pular a de letras, pula direto de secret pro letter (Secret <-> Letter)
                    {
                        CancelScroll();
                        secretsScrollRect.verticalNormalizedPosition = 1f;
                        currentMenuSelected = MailType.Letter;
                        secretStructure.gameObject.SetActive(false);
                        newspaperStructure.gameObject.SetActive(false);
                        letterStructure.gameObject.SetActive(true);
                    }
                }
                break;
        }

        // The page count is recomputed for the new tab and the page is reset to 0 before slot 0 is
        // selected. This way the selection reads from the new tab's list.
        DefinePageAmount(); //ajeita a paginação de acordo com o tipo de correspondência condizente
        currentIndex = 0;
        SetSelectedOption(0); //Reseta a opção de escolha para o slot 0
        SelectMail(0); //Mostra o conteúdo dessa opção na tela de exibição
    }

    public void ChangeCurrentMenuSelectedRight()
    {
        switch (currentMenuSelected)
        {
            case MailType.News:
                {
                    // Moving right cycles News -> Letter -> Secret -> News, again skipping tabs
                    // with no items.
                    if (letters.Count == 0) // Se não tiver letras, pula pra as secrets (News <-> Secrets)
                    {
                        if (secrets.Count == 0) //só entra na sala de um deles no loop
                            return;

                        CancelScroll();
                        newsScrollRect.verticalNormalizedPosition = 1f;
                        currentMenuSelected = MailType.Secret;
                        newspaperStructure.gameObject.SetActive(false);
                        letterStructure.gameObject.SetActive(false);
                        secretStructure.gameObject.SetActive(true);
                        backgroundImage.sprite = secretBackground;
                    }
                    else 
                    {
                        CancelScroll();
                        newsScrollRect.verticalNormalizedPosition = 1f;
                        currentMenuSelected = MailType.Letter;
                        newspaperStructure.gameObject.SetActive(false);
                        // The secret structure is not switched off here because this branch is
                        // only reached from the news tab. The background sprite is left for
                        // SelectMail to set from the letter.
                        letterStructure.gameObject.SetActive(true);
                    }
                }
                break;
            case MailType.Letter:
                {
                    if(secrets.Count == 0) // Se não tiver secrets, pula pro jornal (Letter <-> News)
                    {
                        CancelScroll();
                        lettersScrollRect.verticalNormalizedPosition = 1f;
                        currentMenuSelected = MailType.News;
                        letterStructure.gameObject.SetActive(false);
                        secretStructure.gameObject.SetActive(false);
                        newspaperStructure.gameObject.SetActive(true);
                        backgroundImage.sprite = newspaperBackground;
                    }
                    else
                    {
                        CancelScroll();
                        currentMenuSelected = MailType.Secret;
                        lettersScrollRect.verticalNormalizedPosition = 1f;
                        newspaperStructure.gameObject.SetActive(false);
                        letterStructure.gameObject.SetActive(false);
                        secretStructure.gameObject.SetActive(true);
                        backgroundImage.sprite = secretBackground;
                    }
                }
                break;
            case MailType.Secret:
                {
                    CancelScroll();
                    currentMenuSelected = MailType.News;
                    secretsScrollRect.verticalNormalizedPosition = 1f;
                    letterStructure.gameObject.SetActive(false);
                    secretStructure.gameObject.SetActive(false);
                    newspaperStructure.gameObject.SetActive(true);
                    backgroundImage.sprite = newspaperBackground;
                }
                break;
        }

        DefinePageAmount(); //ajeita a paginação de acordo com o tipo de correspondência condizente
        currentIndex = 0;
        SetSelectedOption(0); //Reseta a opção de escolha para o slot 0
        SelectMail(0); //Mostra o conteúdo dessa opção na tela de exibição
    }

    /// <summary>
    /// With one page or none there is nothing to turn, so the call does nothing, without a sound.
    /// </summary>
    public void TurnPageRight()
    {
        if (pageAmount <= 1)
            return;

        soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_HoverUp");
        currentPage++;
        // Reaching the last page clamps currentPage there, so turning right on the last page only
        // redraws it. Only the last page can be partial, so only this branch fills up to the item
        // count and blanks the rest.
        if (currentPage >= pageAmount - 1)
        {
            currentPage = pageAmount - 1;
            switch (currentMenuSelected)
            {
                case MailType.News:
                    {
                        //modifica o texto de acordo com a página atual e o número de itens por página
                        for (int i = 0; i < news.Count - (currentPage * amountPerPage); i++)
                        {
                            options[i].optionText.text = news[i + (currentPage * amountPerPage)].newsName;
                            options[i].isDeactivated = false;
                            if (news[i + (currentPage * amountPerPage)].isUnread)
                            {
                                unreadMailIndicators[i].SetActive(true);
                            }
                            else
                            {
                                unreadMailIndicators[i].SetActive(false);
                            }
                        }
                        for (int i = news.Count - (currentPage * amountPerPage); i < options.Count; i++)
                        {
                            options[i].optionText.text = "";
                            options[i].isDeactivated = true;
                            unreadMailIndicators[i].SetActive(false);
                        }
                    }
                    break;
                case MailType.Letter:
                    {
                        //modifica o texto de acordo com a página atual e o número de itens por página
                        for (int i = 0; i < letters.Count - (currentPage * amountPerPage); i++)
                        {
                            options[i].optionText.text = letters[i + (currentPage * amountPerPage)].letterName;
                            options[i].isDeactivated = false;
                            if (letters[i + (currentPage * amountPerPage)].isUnread)
                            {
                                unreadMailIndicators[i].SetActive(true);
                            }
                            else
                            {
                                unreadMailIndicators[i].SetActive(false);
                            }
                        }
                        for (int i = letters.Count - (currentPage * amountPerPage); i < options.Count; i++)
                        {
                            options[i].optionText.text = "";
                            options[i].isDeactivated = true;
                            unreadMailIndicators[i].SetActive(false);
                        }
                    }
                    break;
                case MailType.Secret:
                    {
                        //modifica o texto de acordo com a página atual e o número de itens por página
                        for (int i = 0; i < secrets.Count - (currentPage * amountPerPage); i++)
                        {
                            options[i].optionText.text = secrets[i + (currentPage * amountPerPage)].secretName;
                            options[i].isDeactivated = false;
                            if (secrets[i + (currentPage * amountPerPage)].isUnread)
                            {
                                unreadMailIndicators[i].SetActive(true);
                            }
                            else
                            {
                                unreadMailIndicators[i].SetActive(false);
                            }
                        }
                        for (int i = secrets.Count - (currentPage * amountPerPage); i < options.Count; i++)
                        {
                            options[i].optionText.text = "";
                            options[i].isDeactivated = true;
                            unreadMailIndicators[i].SetActive(false);
                        }
                    }
                    break;
            }
        }
        else
        {
            // Any page before the last one is full, so all 12 slots are filled without a bounds
            // check.
            switch (currentMenuSelected)
            {
                case MailType.News:
                    {
                        //modifica o texto de acordo com a página atual e o número de itens por página
                        for (int i = 0; i < amountPerPage; i++)
                        {
                            options[i].optionText.text = news[i + (currentPage * amountPerPage)].newsName;
                            options[i].isDeactivated = false;
                            if (news[i + (currentPage * amountPerPage)].isUnread)
                            {
                                unreadMailIndicators[i].SetActive(true);
                            }
                            else
                            {
                                unreadMailIndicators[i].SetActive(false);
                            }
                        }
                    }
                    break;
                case MailType.Letter:
                    {
                        //modifica o texto de acordo com a página atual e o número de itens por página
                        for (int i = 0; i < amountPerPage; i++)
                        {
                            options[i].optionText.text = letters[i + (currentPage * amountPerPage)].letterName;
                            options[i].isDeactivated = false;
                            if (letters[i + (currentPage * amountPerPage)].isUnread)
                            {
                                unreadMailIndicators[i].SetActive(true);
                            }
                            else
                            {
                                unreadMailIndicators[i].SetActive(false);
                            }
                        }
                    }
                    break;
                case MailType.Secret:
                    {
                        //modifica o texto de acordo com a página atual e o número de itens por página
                        for (int i = 0; i < amountPerPage; i++)
                        {
                            options[i].optionText.text = secrets[i + (currentPage * amountPerPage)].secretName;
                            options[i].isDeactivated = false;
                            if (secrets[i + (currentPage * amountPerPage)].isUnread)
                            {
                                unreadMailIndicators[i].SetActive(true);
                            }
                            else
                            {
                                unreadMailIndicators[i].SetActive(false);
                            }
                        }
                    }
                    break;
            }
        }

        // Selection goes back to slot 0, and its mail is opened and marked read on every page
        // turn.
        SetSelectedOption(0);
        SelectMail(0);
        pageNumberText.text = (currentPage + 1).ToString() + "/" + pageAmount.ToString();
    }

    public void TurnPageLeft()
    {
        if (pageAmount <= 1)
            return;

        soundEffectsManager.PlaySound("event:/SFX/UI/MainMenu_HoverDown");
        currentPage--;
        // Turning left on page 0 stays on page 0 and redraws it. Every page reachable from here is
        // full, which is why no tail is blanked.
        if(currentPage < 0)
        {
            currentPage = 0;
        }
        switch (currentMenuSelected)
        {
            case MailType.News:
                {
                    //modifica o texto de acordo com a página atual e o número de itens por página
                    for (int i = 0; i < amountPerPage; i++)
                    {
                        options[i].optionText.text = news[i + (currentPage * amountPerPage)].newsName;
                        options[i].isDeactivated = false;
                        if (news[i + (currentPage * amountPerPage)].isUnread)
                        {
                            unreadMailIndicators[i].SetActive(true);
                        }
                        else
                        {
                            unreadMailIndicators[i].SetActive(false);
                        }
                    }
                }
                break;
            case MailType.Letter:
                {
                    //modifica o texto de acordo com a página atual e o número de itens por página
                    for (int i = 0; i < amountPerPage; i++)
                    {
                        options[i].optionText.text = letters[i + (currentPage * amountPerPage)].letterName;
                        options[i].isDeactivated = false;
                        if (letters[i + (currentPage * amountPerPage)].isUnread)
                        {
                            unreadMailIndicators[i].SetActive(true);
                        }
                        else
                        {
                            unreadMailIndicators[i].SetActive(false);
                        }
                    }
                }
                break;
            case MailType.Secret:
                {
                    //modifica o texto de acordo com a página atual e o número de itens por página
                    for (int i = 0; i < amountPerPage; i++)
                    {
                        options[i].optionText.text = secrets[i + (currentPage * amountPerPage)].secretName;
                        options[i].isDeactivated = false;
                        if (secrets[i + (currentPage * amountPerPage)].isUnread)
                        {
                            unreadMailIndicators[i].SetActive(true);
                        }
                        else
                        {
                            unreadMailIndicators[i].SetActive(false);
                        }
                    }
                }
                break;
        }
        SetSelectedOption(0);
        SelectMail(0);
        pageNumberText.text = (currentPage + 1).ToString() + "/" + pageAmount.ToString();
    }

    /// <summary>
    /// currentPage is reset to 0 for every tab change, so the page reached in one tab is not
    /// remembered when coming back to it.
    /// </summary>
    private void DefinePageAmount() //Calcula o número total de páginas e atualiza o menu de acordo com o tipo de correspondência que quer mostrar
    {
        switch (currentMenuSelected)
        {
            case MailType.News:
                {
                    // This uses the same ceiling division as InitializeMenu. For example, 13
                    // letters give 2 pages and 12 give 1.
                    pageAmount = (news.Count + amountPerPage - 1) / amountPerPage;
                    if (pageAmount > 1)
                    {
                        currentPage = 0;
                        //modifica o texto de acordo com a página atual e o número de itens por página
                        for (int i = 0; i < amountPerPage; i++)
                        {
                            options[i].optionText.text = news[i + (currentPage * amountPerPage)].newsName;
                            options[i].isDeactivated = false;
                            if (news[i + (currentPage * amountPerPage)].isUnread)
                            {
                                unreadMailIndicators[i].SetActive(true);
                            }
                            else
                            {
                                unreadMailIndicators[i].SetActive(false);
                            }
                        }
                        turnPageLeftButton.SetActive(true);
                        turnPageRightButton.SetActive(true);
                        pageNumberText.text = (currentPage + 1).ToString() + "/" + pageAmount.ToString();
                    }
                    else
                    {
                        currentPage = 0;
                        for (int i = 0; i < news.Count; i++)
                        {
                            options[i].optionText.text = news[i + (currentPage * amountPerPage)].newsName;
                            options[i].isDeactivated = false;
                            if (news[i + (currentPage * amountPerPage)].isUnread)
                            {
                                unreadMailIndicators[i].SetActive(true);
                            }
                            else
                            {
                                unreadMailIndicators[i].SetActive(false);
                            }
                        }
                        for (int i = news.Count - (currentPage * amountPerPage); i < options.Count; i++)
                        {
                            options[i].optionText.text = "";
                            options[i].isDeactivated = true;
                            unreadMailIndicators[i].SetActive(false);
                        }
                        // With a single page, the turn buttons are hidden and the page counter is
                        // cleared rather than showing "1/1".
                        turnPageLeftButton.SetActive(false);
                        turnPageRightButton.SetActive(false);
                        pageNumberText.text = "";
                    }
                }
                break;
            case MailType.Letter:
                {
                    pageAmount = (letters.Count + amountPerPage - 1) / amountPerPage;
                    if (pageAmount > 1)
                    {
                        currentPage = 0;
                        //modifica o texto de acordo com a página atual e o número de itens por página
                        for (int i = 0; i < amountPerPage; i++)
                        {
                            options[i].optionText.text = letters[i + (currentPage * amountPerPage)].letterName;
                            options[i].isDeactivated = false;
                            if (letters[i + (currentPage * amountPerPage)].isUnread)
                            {
                                unreadMailIndicators[i].SetActive(true);
                            }
                            else
                            {
                                unreadMailIndicators[i].SetActive(false);
                            }
                        }
                        turnPageLeftButton.SetActive(true);
                        turnPageRightButton.SetActive(true);
                        pageNumberText.text = (currentPage + 1).ToString() + "/" + pageAmount.ToString();
                    }
                    else
                    {
                        currentPage = 0;
                        for (int i = 0; i < letters.Count; i++)
                        {
                            options[i].optionText.text = letters[i + (currentPage * amountPerPage)].letterName;
                            options[i].isDeactivated = false;
                            if (letters[i + (currentPage * amountPerPage)].isUnread)
                            {
                                unreadMailIndicators[i].SetActive(true);
                            }
                            else
                            {
                                unreadMailIndicators[i].SetActive(false);
                            }
                        }
                        for (int i = letters.Count - (currentPage * amountPerPage); i < options.Count; i++)
                        {
                            options[i].optionText.text = "";
                            options[i].isDeactivated = true;
                            unreadMailIndicators[i].SetActive(false);
                        }
                        turnPageLeftButton.SetActive(false);
                        turnPageRightButton.SetActive(false);
                        pageNumberText.text = "";
                    }
                }
                break; 
            case MailType.Secret:
                {
                    pageAmount = (secrets.Count + amountPerPage - 1) / amountPerPage;
                    if (pageAmount > 1)
                    {
                        currentPage = 0;
                        //modifica o texto de acordo com a página atual e o número de itens por página
                        for (int i = 0; i < amountPerPage; i++)
                        {
                            options[i].optionText.text = secrets[i + (currentPage * amountPerPage)].secretName;
                            options[i].isDeactivated = false;
                            if (secrets[i + (currentPage * amountPerPage)].isUnread)
                            {
                                unreadMailIndicators[i].SetActive(true);
                            }
                            else
                            {
                                unreadMailIndicators[i].SetActive(false);
                            }
                        }
                        turnPageLeftButton.SetActive(true);
                        turnPageRightButton.SetActive(true);
                        pageNumberText.text = (currentPage + 1).ToString() + "/" + pageAmount.ToString();
                    }
                    else
                    {
                        currentPage = 0;
                        for (int i = 0; i < secrets.Count; i++)
                        {
                            options[i].optionText.text = secrets[i + (currentPage * amountPerPage)].secretName;
                            options[i].isDeactivated = false;
                            if (secrets[i + (currentPage * amountPerPage)].isUnread)
                            {
                                unreadMailIndicators[i].SetActive(true);
                            }
                            else
                            {
                                unreadMailIndicators[i].SetActive(false);
                            }
                        }
                        for (int i = secrets.Count - (currentPage * amountPerPage); i < options.Count; i++)
                        {
                            options[i].optionText.text = "";
                            options[i].isDeactivated = true;
                            unreadMailIndicators[i].SetActive(false);
                        }
                        turnPageLeftButton.SetActive(false);
                        turnPageRightButton.SetActive(false);
                        pageNumberText.text = "";
                    }
                }
                break;
        }
    }

    IEnumerator ScrollDescDown()
    {
        switch (currentMenuSelected)
        {
            case MailType.News:
                {
                    // A scrollbar value of 1 is the top and 0 is the bottom. This moves toward 0
                    // and stops there.
                    while (newsScrollBar.value > 0f)
                    {
                        // Unscaled time keeps the scroll moving while the game's time scale is 0.
                        // At the default speed of 2, a full scroll from top to bottom takes 0.5
                        // seconds.
                        newsScrollBar.value -= Time.unscaledDeltaTime * scrollingSpeed;
                        // The value is clamped so it ends exactly at 0 and the loop exits on the
                        // next check.
                        if (newsScrollBar.value <= 0f)
                        {
                            newsScrollBar.value = 0f;
                        }
                        // The coroutine advances one step per frame until it reaches the end, or
                        // until ScrollUp, ScrollDown or CancelScroll stops it.
                        yield return null;
                    }
                }
                break;
            case MailType.Letter:
                {
                    while (lettersScrollBar.value > 0f)
                    {
                        lettersScrollBar.value -= Time.unscaledDeltaTime * scrollingSpeed;
                        if (lettersScrollBar.value <= 0f)
                        {
                            lettersScrollBar.value = 0f;
                        }
                        yield return null;
                    }
                }
                break;
            case MailType.Secret:
                {
                    while (secretsScrollBar.value > 0f)
                    {
                        secretsScrollBar.value -= Time.unscaledDeltaTime * scrollingSpeed;
                        if (secretsScrollBar.value <= 0f)
                        {
                            secretsScrollBar.value = 0f;
                        }
                        yield return null;
                    }
                }
                break;
        }
    }
    /// <summary>
    /// This mirrors ScrollDescDown, moving toward the top (value 1) at the same rate.
    /// </summary>
    IEnumerator ScrollDescUp()
    {
        switch (currentMenuSelected)
        {
            case MailType.News:
                {
                    while (newsScrollBar.value < 1f)
                    {
                        newsScrollBar.value += Time.unscaledDeltaTime * scrollingSpeed;
                        if (newsScrollBar.value >= 1f)
                        {
                            newsScrollBar.value = 1f;
                        }
                        yield return null;
                    }
                }
                break;

            case MailType.Letter:
                {
                    while (lettersScrollBar.value < 1f)
                    {
                        lettersScrollBar.value += Time.unscaledDeltaTime * scrollingSpeed;
                        if (lettersScrollBar.value >= 1f)
                        {
                            lettersScrollBar.value = 1f;
                        }
                        yield return null;
                    }
                }
                break;
            case MailType.Secret:
                {
                    while (secretsScrollBar.value < 1f)
                    {
                        secretsScrollBar.value += Time.unscaledDeltaTime * scrollingSpeed;
                        if (secretsScrollBar.value >= 1f)
                        {
                            secretsScrollBar.value = 1f;
                        }
                        yield return null;
                    }
                }
                break;
        }
    }
}
