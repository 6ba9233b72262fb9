/// <summary>
/// Item kinds (ItemMainCfg.Type) the battle HUD's quick-use slot takes: potions and food.
/// </summary>
public enum ItemMainType
{
    Electuary = 2040,
    FoodRecipe = 2042,
}
