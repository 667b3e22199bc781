/*
 * Shading and play mode choices; shading order matches SceneOptions' captions.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public enum eShadingMode
{
	None = 0,
	Occlusion = 1,
	ZOrder = 2,
};

public enum ePlayMode
{
	Classic = 0,
	Daily = 1,
	Favorites = 2,
}
