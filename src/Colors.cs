/*
 * Asset type holding one Color, creatable from the editor's asset menu.
 */
using UnityEngine;

[CreateAssetMenu(fileName ="ColorData", menuName ="My Game/Color Data")]  
public class Colors : ScriptableObject
{
    public Color colorValue;
}
