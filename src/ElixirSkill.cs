/*
 * Base for elixir skills: adds empty virtual hooks that subclasses override to react to
 * processing, healing, damage taken and skill use.
 */
using UnityEngine;

public class ElixirSkill : CharacterSkill
{
    // ================================================== ELIXIR-RELATED METHODS
    #region ACTIVATION METHODS

    public virtual void ProcessSkillEffect()
    {

    }

    public virtual void ReactToPlayerHeal()
    {

    }

    public virtual void ReactToPlayerHurt()
    {

    }

    public virtual void ReactToPlayerSkill()
    {

    }

    #endregion
}
