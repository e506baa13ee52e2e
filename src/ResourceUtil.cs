/*
 * Parses price strings and counts how many upgrades a player can afford. A price string is an
 * integer followed by one currency letter: a trailing 'g' means gold and any other letter means
 * potion. For example, "150g" is 150 gold and "20p" is 20 potion. GetImprovementCount applies this
 * to each ImprovableItem's price list.
 */
using UnityEngine;
using System.Collections.Generic;

namespace net.fendenor.mobile.evliya
{
    public class ResourceUtil 
    {
        public ResourceUtil ()
        {
        }

        public static PaymentResource GetPaymentResourceFromPriceString(string priceString)
        {
            // The string must be non-empty, since its last character is read directly.
            char lastChar = priceString[priceString.Length-1];

            if (lastChar == 'g') 
            {
                return PaymentResource.GOLD;
            }

            return PaymentResource.POTION;
        }

        public static int GetPriceFromPriceString(string priceString)
        {
            // Drops the currency letter and parses the rest, so "150g" gives 150. Anything
            // non-numeric before the letter makes int.Parse throw.
            string price = priceString.Substring(0, priceString.Length-1);

            return int.Parse(price);
        }

        public static int GetPlayerResourceAmount(string priceString, PlayerModel playerModel)
        {
            PaymentResource paymentResource = GetPaymentResourceFromPriceString(priceString);

            if(paymentResource == PaymentResource.GOLD)
            {
                return playerModel.GetGoldAmount();
            }

            return playerModel.GetPotionAmount();
        }

        /// <summary>
        /// For each item, buys successive levels starting at prices[level-1] until one is
        /// unaffordable, with gold and potion drawn from separate running totals. Each item
        /// restarts from the full playerGold and playerPotion, so items do not share one budget.
        /// For example, with 100 gold, prices ["50g","30g","40g"] and level 2, buying 30g leaves 70
        /// and buying 40g leaves 30, adding 2.
        /// </summary>
        public static int GetImprovementCount(int playerGold, int playerPotion, List<ImprovableItem> improvableItemList)
        {
            int improvementCount = 0;
            
            foreach(ImprovableItem item in improvableItemList)
            {
                int tempGold = playerGold;
                int tempPotion = playerPotion;

                for(int i = 0; i < item.prices.Count; ++i)
                {
                    if(i >= item.level-1)
                    {
                        string priceString = item.prices[i];

                        int price = GetPriceFromPriceString(priceString);

                        PaymentResource paymentResource = GetPaymentResourceFromPriceString(priceString);

                        if(paymentResource == PaymentResource.GOLD)
                        {
                            if(tempGold >= price)
                            {
                                improvementCount++;
                                tempGold-=price;
                            }
                            else
                            {
                                // A single unaffordable level ends that item's loop, even if later
                                // levels are priced in the other currency.
                                break;
                            }
                        }
                        else
                        {
                            if(tempPotion >= price)
                            {
                                improvementCount++;
                                tempPotion-=price;
                            }
                            else
                            {
                                break;
                            }
                        }

                    }
                }

            }


            return improvementCount;
        }
    }

    public class ImprovableItem
    {
        public List<string> prices;
        /// <summary>
        /// The price at index level-1 is the first one GetImprovementCount treats as still to buy.
        /// </summary>
        public int level;

        public ImprovableItem(List<string> prices, int level)
        {
            this.prices = prices;
            this.level = level;
        }
    }
}
