/*
 * Delegate type for events that take no arguments and return nothing.
 */
using UnityEngine;

public delegate void DorraLinManagerEvent();
