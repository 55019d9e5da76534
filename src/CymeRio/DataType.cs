namespace CymeRio
{
    /// <summary>
	/// 数据类型表
	/// </summary>
	public class DataType
    {
        /// <summary>
        /// 数字型
        /// </summary>
        public const string NUMBER = "number";
        /// <summary>
        /// 字符型
        /// </summary>
        public const string STRING = "string";
        /// <summary>
        /// 布尔型
        /// </summary>
        public const string BOOL = "bool";
        /// <summary>
        /// 数组型
        /// </summary>
        public const string ARRAY = "array";
        /// <summary>
        /// 字典型
        /// </summary>
        public const string DICTIONARY = "dictionary";
        /// <summary>
        /// 对象型
        /// </summary>
        public const string OBJECT = "object";
        /// <summary>
        /// 其它类型
        /// </summary>
        public const string OTHER = "other";
    }

}
