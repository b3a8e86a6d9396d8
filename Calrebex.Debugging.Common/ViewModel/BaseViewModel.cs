/*
 * Builds observable lists of key and display-name pairs for binding option controls, either from
 * the members of an enum type or from a true/false pair. Each enum list walks Enum.GetValues and
 * takes each display name from the global resource dictionary held by the SingletonInfo instance.
 * It tries a "Dict_"-prefixed key first and falls back to the bare member name. Two overloads
 * filter members by name, one keeping only the listed names and the other dropping them. Each call
 * returns a new collection read from the dictionary at that moment, so the dictionary must be
 * filled before the lists are built.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Calrebex.Debugging.Common.Help;
using Calrebex.Debugging.Common.Model;

namespace Calrebex.Debugging.Common.ViewModel
{
    /// <summary>
    /// Base for view models that need localized option lists; deriving from the MvvmLight
    /// ViewModelBase gives subclasses property-change notification.
    /// </summary>
    public class BaseViewModel : GalaSoft.MvvmLight.ViewModelBase
    {
        /// <summary>
        /// 获取枚举显示list
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public ObservableCollection<ComboBoxInfoModel<T>> GetEnumShowList<T>()
        {
            ObservableCollection<ComboBoxInfoModel<T>> typesLists = new ObservableCollection<ComboBoxInfoModel<T>>();

            // T must be an enum type, or GetValues throws ArgumentException; values come back
            // ordered by their underlying value, not by declaration.
            Array sectionTypes = System.Enum.GetValues(typeof(T));
            foreach (var item in sectionTypes)
            {
                ComboBoxInfoModel<T> sectionTypeModel = new ComboBoxInfoModel<T>();
                sectionTypeModel.Key = (T)item;
              
                // For a member named Running, "Dict_Running" is looked up first; only if that
                // yields null is "Running" used, and a null result there too would make ToString
                // throw.
                if (SingletonInfo.GetInstance().globalresdic["Dict_" + item?.ToString()] == null)
                {
                    sectionTypeModel.DisplayName = SingletonInfo.GetInstance().globalresdic[item.ToString()].ToString();
                }
                else
                {
                    sectionTypeModel.DisplayName = SingletonInfo.GetInstance().globalresdic["Dict_" + item?.ToString()].ToString();
                }

                typesLists.Add(sectionTypeModel);
            }

            return typesLists;

        }
        /// <summary>
        /// 获取枚举显示list
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public ObservableCollection<ComboBoxInfoModel<T>> GetEnumShowList<T>(string[] enumStr)
        {
            ObservableCollection<ComboBoxInfoModel<T>> typesLists = new ObservableCollection<ComboBoxInfoModel<T>>();

            Array sectionTypes = System.Enum.GetValues(typeof(T));
            foreach (var item in sectionTypes)
            {
                ComboBoxInfoModel<T> sectionTypeModel = new ComboBoxInfoModel<T>();
                sectionTypeModel.Key = (T)item;

                // Matching is an exact, case-sensitive compare against the member name, so names
                // in enumStr that match no member are simply ignored; a null enumStr makes
                // Contains throw.
                if (!enumStr.Contains(sectionTypeModel.Key.ToString()))
                {
                    continue;
                }
              
                if (SingletonInfo.GetInstance().globalresdic["Dict_" + item?.ToString()] == null)
                {
                    sectionTypeModel.DisplayName = SingletonInfo.GetInstance().globalresdic[item.ToString()].ToString();
                }
                else
                {
                    sectionTypeModel.DisplayName = SingletonInfo.GetInstance().globalresdic["Dict_" + item?.ToString()].ToString();
                }

                typesLists.Add(sectionTypeModel);
            }

            return typesLists;

        }

        /// <summary>
        /// Inverse of the filtered GetEnumShowList: it keeps every member whose name is not in
        /// enumStr, using the same resource lookup.
        /// </summary>
        public ObservableCollection<ComboBoxInfoModel<T>> GetUnspecifiedEnumShowList<T>(string[] enumStr)
        {
            ObservableCollection<ComboBoxInfoModel<T>> typesLists = new ObservableCollection<ComboBoxInfoModel<T>>();

            Array sectionTypes = System.Enum.GetValues(typeof(T));
            foreach (var item in sectionTypes)
            {
                ComboBoxInfoModel<T> sectionTypeModel = new ComboBoxInfoModel<T>();
                sectionTypeModel.Key = (T)item;

                // With enumStr {"A"} on an enum with members A, B and C, the result holds B and C.
                if (enumStr.Contains(sectionTypeModel.Key.ToString()))
                {
                    continue;
                }

                if (SingletonInfo.GetInstance().globalresdic["Dict_" + item?.ToString()] == null)
                {
                    sectionTypeModel.DisplayName = SingletonInfo.GetInstance().globalresdic[item.ToString()].ToString();
                }
                else
                {
                    sectionTypeModel.DisplayName = SingletonInfo.GetInstance().globalresdic["Dict_" + item?.ToString()].ToString();
                }

                typesLists.Add(sectionTypeModel);
            }

            return typesLists;

        }

        /// <summary>
        /// 获取枚举显示list
        /// </summary>
        /// <returns></returns>
        public ObservableCollection<ComboBoxInfoModel<bool>> GetBoolShowList(string trueStr, string falseStr)
        {
            ObservableCollection<ComboBoxInfoModel<bool>> typesLists = new ObservableCollection<ComboBoxInfoModel<bool>>();
    

            ComboBoxInfoModel<bool> sectionTrueTypeModel = new ComboBoxInfoModel<bool>();
            sectionTrueTypeModel.Key = true;
            // trueStr and falseStr are resource keys rather than display texts; the true entry is
            // always added first.
            sectionTrueTypeModel.DisplayName = SingletonInfo.GetInstance().globalresdic[trueStr].ToString();

            ComboBoxInfoModel<bool> sectionFalseTypeModel = new ComboBoxInfoModel<bool>();
            sectionFalseTypeModel.Key = false;
            sectionFalseTypeModel.DisplayName = SingletonInfo.GetInstance().globalresdic[falseStr].ToString();

            typesLists.Add(sectionTrueTypeModel);
            typesLists.Add(sectionFalseTypeModel);
            return typesLists;

        }

        /// <summary>
        /// 通用复选框
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public ObservableCollection<CommonCheckModel<T>> GetCheckedEnumShowList<T>()
        {
            ObservableCollection < CommonCheckModel<T>> typesLists = new ObservableCollection<CommonCheckModel<T>>();

            Array sectionTypes = System.Enum.GetValues(typeof(T));
            foreach (var item in sectionTypes)
            {
                // Same lookup rule as GetEnumShowList, but each item is wrapped in a
                // CommonCheckModel for check-list binding.
                CommonCheckModel<T> sectionTypeModel = new CommonCheckModel<T>();
                sectionTypeModel.Key = (T)item;
               
                if (SingletonInfo.GetInstance().globalresdic["Dict_" + item?.ToString()] == null)
                {
                    sectionTypeModel.DisplayName = SingletonInfo.GetInstance().globalresdic[item.ToString()].ToString();
                }
                else
                {
                    sectionTypeModel.DisplayName = SingletonInfo.GetInstance().globalresdic["Dict_" + item?.ToString()].ToString();
                }
                typesLists.Add(sectionTypeModel);
            }

            return typesLists;

        }
    }
}
