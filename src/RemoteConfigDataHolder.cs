/*
 * Asset that gathers remote config objects in one list through their common base type.
 */
using System.Collections.Generic;
using UnityEngine;


[CreateAssetMenu(menuName = "RemoteConfig/RemoteConfigDataHolder")]
public class RemoteConfigDataHolder : ScriptableObject
{
   public List<RemoteConfigData> list;
   
}
