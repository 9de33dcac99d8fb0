/*
 * Asset holding the list of elixir assets.
 */
using System.Collections.Generic;
using UnityEngine;

public class ElixirDatabase : ScriptableObject
{
    public List<Elixir> elixirs = new List<Elixir>();
}
