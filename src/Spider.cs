/*
 * Spider is an Animals subtype that adds no members of its own.
 */
using UnityEngine;

public class Spider : Animals
{
}
