/*
 * Component holding a serialized, Inspector-editable list of sprites.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpriteList : MonoBehaviour {

    public List<Sprite> spriteList = new List<Sprite>();

}
