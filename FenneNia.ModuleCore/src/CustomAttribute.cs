/*
 * Publishes a module class through the Managed Extensibility Framework under the IMetadata
 * contract. The descriptive values travel with the export as metadata. Because the attribute is
 * marked as metadata, MEF reads each public property into the export's metadata dictionary.
 * Importers see those values through IMetadata, so the property names here must match its members.
 * Every value is set once in the constructor, and an empty or null icon path is replaced with the
 * built-in default.
 */
using System;
using System.ComponentModel.Composition;

namespace FenneNia.ModuleCore
{
    /// <summary>
    /// AllowMultiple is false, so a class can carry only one of these exports and one set of
    /// metadata.
    /// </summary>
    [MetadataAttribute, AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class CustomAttribute : ExportAttribute
    {
        // 图标路径给一个默认值
        private const string DefaultIconPath = @"pack://application:,,,/ModuleCore;Component/logo.png";

        /// <summary>
        /// 游戏模组要实现的自定义属性
        /// </summary>
        public CustomAttribute(int type, int index, string uid, string displayName, string nickName,
           string iconPath, string backgroundImage, bool isLeftRegionVisible)
           : base(typeof(IMetadata))
        {
            // These values are stored as given. Uid and the names are not checked, so null or
            // empty values pass straight into the metadata.
            this.Index = index;
            this.Type = type;
            this.Uid = uid;
            this.DisplayName = displayName;
            this.NickName = nickName;

            // 图标默认的一个值（当特定的参数丢失时，说明此模块可能被其他修改，需要给其一个默认值）
            this.IconPath = string.IsNullOrEmpty(iconPath) ? DefaultIconPath : iconPath;

            // BackgroundImage gets no fallback, unlike the icon, so a null argument stays null.
            this.BackgroundImage = backgroundImage;
            this.IsLeftRegionVisible = isLeftRegionVisible;
        }

        /// <summary>
        /// 模块类型
        /// 系统——0， 游戏——1， 裁判——2
        /// </summary>
        public int Type
        {
            get;
            private set;
        }

        /// <summary>
        /// 模块在下拉列表中的排序
        /// 今后需求有变化，可根据次字段来修改（谁在前，谁在后）
        /// </summary>
        public int Index
        {
            get;
            private set;
        }

        /// <summary>
        /// 在模块被标识的数字
        /// </summary>
        public string Uid
        {
            get;
            private set;
        }

        /// <summary>
        /// 在标题栏上显示的模块名称
        /// </summary>
        public string DisplayName
        {
            get;
            private set;
        }

        /// <summary>
        /// 暂时没用到
        /// </summary>
        public string NickName
        {
            get;
            private set;
        }

        /// <summary>
        /// 图标的路径
        /// </summary>
        public string IconPath
        {
            get;
            private set;
        }

        /// <summary>
        /// 暂时没用到
        /// </summary>
        public string BackgroundImage
        {
            get;
            private set;
        }

        /// <summary>
        /// 是否左侧的菜单
        /// </summary>
        public bool IsLeftRegionVisible
        {
            get;
            // Unlike the other properties, this setter is public, while IMetadata exposes only the
            // getter.
            set;
        }
    }
}
