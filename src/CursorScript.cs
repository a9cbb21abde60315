/*
 * Adds no members or behaviour beyond what _Mono itself provides.
 */
using UnityEngine;

public class CursorScript : _Mono{

}
