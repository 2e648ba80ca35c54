/*
 * Holds per-character settings and break particle prefabs; GetCharacterInformation returns the
 * first entry whose character matches, or null when none does.
 */
using UnityEngine;

[System.Serializable]
public class DataBank {

	public CharacterBasedInformation[] characterInformations;
	public GameObject[] breakParticlePrefab;
	public float tentaclerAxisZ = 0.01f;

	public CharacterBasedInformation GetCharacterInformation(CellBase.Character character)
	{
		CharacterBasedInformation retValue = null;
		foreach (CharacterBasedInformation charInfo in characterInformations) {
			if(charInfo.character == character){
				retValue = charInfo;
				break;
			}
		}
		return retValue;
	}
}
