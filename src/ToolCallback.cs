/*
 * Delegate type reporting a ToolAction, the GameObject mucu and an ActionState.
 */
using UnityEngine;

public delegate void ToolCallback(ToolAction sender, GameObject mucu, ActionState state);
