/*
 * A category node that may hold child categories. It reports GROUP when it has any children,
 * otherwise SINGLE. Two categories are equal when their id strings match.
 */
using System;
using System.Collections.Generic;

namespace brivinix.Src.Main.Business
{
    public class MainCategory
    {
        
        public string name { get; set; }
        public String id { get; set; }
        /// <summary>
        /// POICategoryFilter compares this value with each item's classNameHashCode.
        /// </summary>
        public int classNameHashCode { get; set; }


        public List<MainCategory> subCategories { get; set; }
        public CategoryType Type
        {
            get
            {
                if (subCategories.Count > 0)
                    return CategoryType.GROUP;

                return CategoryType.SINGLE;
            }
        }

        public MainCategory()
        {
            this.subCategories = new List<MainCategory>();
        }

        public override bool Equals(object obj)
        {
            return obj is MainCategory && id == ((MainCategory)obj).id;
        }
    }
}
