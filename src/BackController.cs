/*
 * Abstract base for back-slot parts; it adds nothing beyond IUserPart.
 */
using UnityEngine;

public abstract class BackController : IUserPart
{
}
