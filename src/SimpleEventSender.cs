/*
 * Delegate type for events that carry a single GameObject sender argument.
 */
using UnityEngine;

public delegate void SimpleEventSender(GameObject sender);
