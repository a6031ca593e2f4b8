/*
 * Loads one sprite from a fixed Resources path, whatever imgId is passed.
 */
using UnityEngine;

public class RecipeImageCreater{
	
	public Sprite createSprite(int imgId){
		return Resources.Load<Sprite>("Scenes/Recipe/Recipe/RecipeHiyayakko");
	}
}
