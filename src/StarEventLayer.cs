/*
 * Empty layer; it inherits all its behaviour from BCLayer unchanged.
 */
using UnityEngine;

public class StarEventLayer : BCLayer
{
}
