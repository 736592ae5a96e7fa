/*
 * Process-wide state: the bools start false, espertime starts at 0 and the lists start empty, and
 * nothing here resets them.
 */
using System.Collections.Generic;

public static class Finished
{
    public static bool genclicktutorial;
    public static bool buildtutorial;
    public static bool circusmenututorial;
    public static bool hoteltutorial;
    public static bool knights;
    public static bool labtutorial;
    public static bool monks;
    public static bool tradeposttutorial;
    public static bool workshoptutorial;
    public static bool upgradetutorial;
    public static bool treasuretutorial;
    public static int espertime;

    /// <summary>
    /// Each list is created once with the class, so all code that fills it shares one instance.
    /// </summary>
    public static List<WorkshopProducts.WorkshopProductItem> ItemsAvailable = new List<WorkshopProducts.WorkshopProductItem>();
    public static List<Theatre.PartyType> PartyAvailable = new List<Theatre.PartyType>();
    public static List<Products.ProductTypes> RecipesAvailable = new List<Products.ProductTypes>();
    public static List<Souvenir.SouvenirItem> SouvAvailable = new List<Souvenir.SouvenirItem>();
}
