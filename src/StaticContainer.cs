/*
 * Holds the outfit list, built once when the class is first used.
 */
namespace WarriorSmasher
{
    using System.Collections.Generic;
    using Xamarin.Forms;
    using WarriorSmasher.Models;

    public static class StaticContainer
    {
        /// <summary>
        /// Each entry builds 56 frame names (16 + 16 + 12 + 12) from its outfit name.
        /// </summary>
        public static List<WarriorOutfitModel> Outfits = new List<WarriorOutfitModel>()
        {
            new WarriorOutfitModel("hero_1"),
            new WarriorOutfitModel("hero_2"),
            new WarriorOutfitModel("hero_3"),
            new WarriorOutfitModel("hero_4"),
        };
    }
}
