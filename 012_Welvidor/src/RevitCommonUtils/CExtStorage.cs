using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Welvidor.RevitAPI.ExtStorage;
using System;
using System.Linq;

namespace Welvidor.RevitCommonUtils
{
    /// <summary>
    /// The main BelviLix abstract parent class for all classes who need to save their data to element using ExtStorage.
    /// </summary>
    public abstract class CExtStorage
    {
        // The element where this data belong.
        protected Element m_elem;
        protected StorageEntity m_entity;

        // The schema of data.
        public abstract Schema schema {
            get;
            set;
        }

        // Create new schema. Subclasses define their own schemas.
        protected abstract void createSchema();

        /// <summary>
        /// Constructor with parent element defined.
        /// </summary>
        /// <param name="elem">Where the data is save or load.</param>
        public CExtStorage(Element elem)
        {
            m_elem = elem;
            // The element is stored before the check, but a null element still throws.
            if (m_elem == null)
                throw new System.ArgumentNullException("elem");
            if (!m_elem.IsValidObject)
                throw new System.InvalidOperationException("Element is not a valid.");
        }

        /// <summary>
        /// Tests does the element have the data at all. Sucessful load operation returns false.
        /// </summary>
        /// <returns>True only if element does not have the data.</returns>
        public bool isEmpty {
            get {
                loadElementData();
                // After a load that finds nothing, m_entity stays non-null but wraps an invalid or
                // null entity.
                if ( m_entity.ApiEntity == null)
                    return true;

                if (!m_entity.ApiEntity.IsValid())
                    return true;

                return false;
            }
        }

        /// <summary>
        /// The data entity. Some times it is easier to access data directly.
        /// </summary>
        public Entity entity {
            get { return m_entity.ApiEntity; }
        }

        /// <summary>
        /// Initialize new entity independent of element. Make sure that element data is not valid!
        /// </summary>
        public void initBlank()
        {
            Entity entity = null;

            // The entity comes from the schema alone, so saving it overwrites whatever the element
            // held.
            entity = new Entity(schema);

            m_entity = StorageEntity.FromEntity(entity);
        }

        /// <summary>
        /// Throws away data without overwriting existing.
        /// </summary>
        public void reset()
        {
            m_entity = null;
        }

        /// <summary>
        /// Save the data without committing transaction. Element must not be read only.
        /// </summary>
        public void save()
        {
            // Loading first keeps save from replacing existing data with null; only a valid entity
            // is written.
            loadElementData();

            if (m_entity != null && m_entity.ApiEntity != null && m_entity.ApiEntity.IsValid() )
                m_elem.SetEntity(m_entity);
        }

        /// <summary>
        /// Commit this data in separate transaction. 
        /// </summary>
        public void saveAndCommit()
        {
            Transaction trans = null;

            loadElementData();

            // Opens its own transaction, so it must not be called while another transaction is
            // open on the document.
            using( trans = new Transaction(m_elem.Document, "Save MC element data")) {
                trans.Start();
                save();
                trans.Commit();
            }
        }

        /// <summary>
        /// An internal method to load schema from element, if it was not load earlier.
        /// If loading fails the m_entity.ApiEntity is left null.
        /// </summary>
        protected void loadElementData()
        {
            Entity entity = null;

            // Loads lazily once; after reset the next access reloads from the element.
            if (m_entity == null)
            {
                // GetEntity with the schema returns an entity that can be invalid when the element
                // has no data; isEmpty checks for this.
                entity = m_elem.GetEntity(schema);
                m_entity = StorageEntity.FromEntity(entity);
            }
        }
    }
}
