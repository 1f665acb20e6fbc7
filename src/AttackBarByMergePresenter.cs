/*
 * Declares an empty component deriving from Base, with no members of its own.
 */
using UnityEngine;

public class AttackBarByMergePresenter : Base
{
}
