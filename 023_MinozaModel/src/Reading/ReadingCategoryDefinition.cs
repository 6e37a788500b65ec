/*
 * Plain settable name, description and type strings for a reading category, with no validation.
 */
namespace Minoza.Model.Reading
{
    public class ReadingCategoryDefinition
    {
        public string Name
        {
            get;
            set;
        }
        public string Description
        {
            get;
            set;
        }

        public string Type
        {
            get;
            set;
        }
    }
}
