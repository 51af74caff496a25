/*
 * Checks the shipped static data as the game's jobs read it, through the StaticDataRoot singleton.
 * It checks id ranges, rarity coverage, design order, that every enemy gyro part points at an
 * existing blueprint and skin, and the treasure box and glue rows. A second test checks that a
 * blueprint's carving score against itself is 1 and against another blueprint is below 1.
 */
using System.Collections.Generic;
using System.Linq;
using Utility;
using Xunit;
using Rarity = AllEnum.RarityType;

namespace Game.Tests
{
    /// <summary>The shipped static data, read through StaticDataRoot the way the jobs read it.</summary>
    public class CatalogueTests : GameTest
    {
        static StaticDataRoot Data => Singleton<StaticDataRoot>();
        /// <summary>
        /// Compared with a Distinct().OrderBy result, so this array must list the rarities in the
        /// enum's ascending order.
        /// </summary>
        static readonly Rarity[] AllRarities = { Rarity.Grade_C, Rarity.Grade_B, Rarity.Grade_A, Rarity.Grade_S };

        [Fact]
        public void EveryIdTheCodeReadsLoadsWithTheRangesTheJobsNeed()
        {
            var skins = Data.GetGyroSkinData().GetAllInfos().Values.ToList();
            // The sequence comparison needs the ids to be exactly 1..30 in enumeration order, so a
            // gap, a duplicate or a reordering fails it.
            Assert.Equal(Enumerable.Range(1, 30), skins.Select(s => s.ID));
            Assert.Equal(AllRarities, skins.Select(s => s.RarityType).Distinct().OrderBy(r => r));

            var designs = Data.GetGyroDesginData().GetAllInfos().Values.ToList();
            Assert.Equal(Enumerable.Range(1, 48), designs.Select(d => d.ID));
            Assert.Equal(AllRarities, designs.Select(d => d.RarityType).Distinct().OrderBy(r => r));
            // The first three blueprints must be the Up, Center and Down parts, in that order.
            Assert.Equal(new[] { AllEnum.GyroDesignType.Up, AllEnum.GyroDesignType.Center, AllEnum.GyroDesignType.Down },
                designs.Take(3).Select(d => d.DesignType));
            Assert.Contains(designs, d => d.ID <= 47 && d.RarityType == Rarity.Grade_S);
            Assert.Contains(designs, d => d.ID <= 47 && d.RarityType == Rarity.Grade_A);

            // Enemy gyros 1..45 each have three parts, and every part's DesignID and skinID must
            // resolve in the static tables.
            for (int id = 1; id <= 45; id++)
            {
                GyroBaseInfo enemy = Data.GetGyroData().GetInfoById(id);
                foreach (GyroComBaseInfo com in new[] { enemy.ComBaseInfo1, enemy.ComBaseInfo2, enemy.ComBaseInfo3 })
                {
                    Assert.NotNull(Data.GetGyroDesginData().GetInfoById(com.DesignID));
                    Assert.NotNull(Data.GetGyroSkinData().GetInfoById(com.skinID));
                }
            }

            var boxes = Enumerable.Range(1, 4).Select(Data.GetTreasureBoxData().GetInfoById).ToList();
            Assert.Equal(new[] { AllEnum.TreasureBoxType.Common, AllEnum.TreasureBoxType.Rare, AllEnum.TreasureBoxType.Epic, AllEnum.TreasureBoxType.Legend },
                boxes.Select(b => b.BoxType));
            // Each box needs four probability weights and a Golds pair whose first value is below
            // its second.
            Assert.All(boxes, b => { Assert.Equal(4, b.Probability.Length); Assert.True(b.Golds[0] < b.Golds[1]); });

            var glue = Enumerable.Range(1, 3).Select(Data.GetGlueBaseData().GetInfoById).ToList();
            Assert.All(glue, g => Assert.Equal(AllEnum.PropType.Glue, g.Type));
            Assert.Contains(glue, g => g.RarityType == Rarity.Grade_C);
            Assert.Contains(glue, g => g.RarityType == Rarity.Grade_S);
        }

        [Fact]
        public void CarvingScoreIsOneForTheBlueprintItselfAndBelowForAnother()
        {
            // Turns a blueprint's ComJson into its height-to-radius profile through the base
            // class's Profile.
            Dictionary<float, float> Blueprint(int id) => Profile(Data.GetGyroDesginData().GetInfoById(id).ComJson);
            // Compared to six decimal places, so a float rounding error in Score still counts as
            // 1.
            Assert.Equal(1.0, GyroUtility.Score(Blueprint(2), Blueprint(2)), 6);
            Assert.True(GyroUtility.Score(Blueprint(2), Blueprint(5)) < 1.0);
        }
    }
}
