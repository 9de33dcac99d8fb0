/// <summary>
/// Drives a grid of rebind options laid out in columns: up and down wrap through the whole list,
/// while left and right jump one column and stay put at the edges. Every move flags gamepad use,
/// snaps the selector onto the new option with z set to 0, and selects only that option.
/// </summary>
public class RebindMenuUIOptionManager : SettingsMenuUIOptionManager
{
    /// <summary>
    /// Index distance between neighbouring columns; with 4 per column, options 1 and 5 sit side by
    /// side.
    /// </summary>
    public int amountOfOptionsPerCollumn;

    public override void SetHoveredOption(int index)
    {
        if (currentIndex == index)
        {
            return;
        }
        // -1 means nothing is hovered, so it maps to 0 to give the hover removal a valid index.
        if (currentIndex == -1)
        {
            currentIndex = 0;
        }

        // Only the old option's hover is cleared; the new index is stored without hovering it.
        options[currentIndex].ToggleHover(false);
        currentIndex = index;
    }

    public override void SelectOption(int optionIndex)
    {
        // All other options lose their selection, so at most one stays selected.
        for (int i = 0; i < options.Count; i++)
        {
            if (i == optionIndex)
            {
                options[i].SelectSetting();
            }
            else
            {
                options[i].RemoveSettingSelection();
            }
        }
    }

    public override void MoveCursorUp()
    {
        selectedByGamepad = true;

        // With 10 options, 0 wraps to 9; -1 (nothing hovered) also lands on 9.
        if (currentIndex - 1 < 0)
        {
            currentIndex = options.Count - 1;
        }
        else
        {
            currentIndex--;
        }

        selector.transform.position = new(options[currentIndex].transform.position.x, options[currentIndex].transform.position.y, 0);
        SelectOption(currentIndex);
    }

    public override void MoveCursorDown()
    {
        selectedByGamepad = true;

        // Wraps past the last option to 0; from -1 it moves to 0.
        if (currentIndex + 1 >= options.Count)
        {
            currentIndex = 0;
        }
        else
        {
            currentIndex++;
        }

        selector.transform.position = new(options[currentIndex].transform.position.x, options[currentIndex].transform.position.y, 0);
        SelectOption(currentIndex);
    }

    public override void MoveCursorLeft()
    {
        selectedByGamepad = true;

        currentIndex -= amountOfOptionsPerCollumn;
        // A step past the first column is undone, so the cursor stays put, or lands on option 0
        // when nothing was hovered yet.
        if (currentIndex < 0)
        {
            currentIndex = System.Math.Max(currentIndex + amountOfOptionsPerCollumn, 0);
        }

        selector.transform.position = new(options[currentIndex].transform.position.x, options[currentIndex].transform.position.y, 0);
        SelectOption(currentIndex);
    }

    public override void MoveCursorRight()
    {
        selectedByGamepad = true;

        // With 4 per column and 10 options, 7 becomes 11, which is out of range, so it drops back
        // to 7.
        currentIndex += amountOfOptionsPerCollumn;
        if(currentIndex >= options.Count)
        {
            currentIndex -= amountOfOptionsPerCollumn;
        }

        selector.transform.position = new(options[currentIndex].transform.position.x, options[currentIndex].transform.position.y, 0);
        SelectOption(currentIndex);
    }
}
