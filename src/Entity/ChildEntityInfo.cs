/*
 * Settings describing how a child entity relates to its parent: relation-kind flags, prefix and
 * table name strings, and FieldMapping references.
 */
namespace PMSBL.Entity
{
    public class ChildEntityInfo
    {
        /// <summary>
        /// DefaultValue only records metadata; these bools start false because bool defaults to
        /// false, and the attribute does not set them.
        /// </summary>
        [System.ComponentModel.DefaultValue(false)]
        public bool IsManytoManyRelation { get; set; }

        [System.ComponentModel.DefaultValue(false)]
        public bool EnableSmartDBCalling { get; set; }
        
        [System.ComponentModel.DefaultValue(false)]
        public bool EnableSmartDBCallingForSave { get; set; }

        public string SmartDBCallingPrefix { get; set; }
        public FieldMapping ParentProperty { get; set; }
        public FieldMapping ChildProperty { get; set; }
        public FieldMapping ManytoManyChildProperty { get; set; }
        public bool IsExtendedOnetoOneRelation { get; set; }
        public FieldMapping ExtendedOnetoOneChildProperty { get; set; }
        public string TableName { get; set; }
        
    }
}
