namespace Welvidor.RevitAPI.Element {
    using System;
    using System.Linq;
    using Autodesk.Revit.DB;

    /// <summary>
    /// Element identification.
    /// </summary>
    public struct ObjectId : IEquatable<ObjectId> {
        private readonly string projectId;
        private readonly string uniqueId;
        private readonly ElementId elementId;

        /// <summary>
        /// Initializes a new instance of the <see cref="ObjectId"/> struct.
        /// </summary>
        /// <param name="projectId">project id</param>
        /// <param name="uniqueId">Unique id</param>
        public ObjectId(string projectId, string uniqueId) {
            this.projectId = projectId;
            this.uniqueId = uniqueId;
            this.elementId = ElementId.InvalidElementId;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ObjectId"/> struct.
        /// </summary>
        /// <param name="elemId">element id</param>
        public ObjectId(ElementId elemId) {
            projectId = String.Empty;
            uniqueId = String.Empty;
            // Id-only instances have an empty UniqueId, so ToString is empty. Such values are
            // therefore equal to each other and to Empty under Equals.
            elementId = elemId;
        }

        /// <summary>
        /// Gets the empty identifier.
        /// </summary>
        /// <value>
        /// The empty identifier.
        /// </value>
        public static ObjectId Empty => new ObjectId(string.Empty, string.Empty);

        /// <summary>
        /// Gets the project identifier.
        /// </summary>
        /// <value>
        /// The project identifier.
        /// </value>
        public string ProjectId => projectId;

        /// <summary>
        /// Gets the unique identifier.
        /// </summary>
        /// <value>
        /// The unique identifier.
        /// </value>
        public string UniqueId => uniqueId;

        /// <summary>
        /// Gets the element identifier.
        /// </summary>
        /// <value>
        /// The element identifier.
        /// </value>
        public ElementId ElementId => elementId;
        /// <summary>
        /// Gets a value indicating whether this instance is element in external project.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is element in external project; otherwise, <c>false</c>.
        /// </value>
        public bool IsElementInExternalProject {
            // A non-empty project prefix is what marks a reference to another project.
            get { return !string.IsNullOrEmpty(projectId); }
        }
        /// <summary>
        /// Gets a value indicating whether this instance is empty.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is empty; otherwise, <c>false</c>.
        /// </value>
        public bool IsEmpty {
            // Empty needs both an unusable ElementId and no UniqueId.
            get { return (elementId == null || elementId == ElementId.InvalidElementId)
                    && string.IsNullOrEmpty(uniqueId); }
        }

        /// <summary>
        /// Parse from string.
        /// </summary>
        /// <param name="idString">string representation of an id</param>
        /// <returns>ObjectId</returns>
        public static ObjectId Parse(string idString) {
            if (string.IsNullOrEmpty(idString)) {
                return Empty;
            }
            // Only the first colon splits the string. For "p:a:b" the project is "p" and the
            // unique id is "a:b".
            int pos = idString.IndexOf(":");
            if (pos == -1) {
                // With no colon, the whole string is the unique id and there is no project.
                return new ObjectId(string.Empty, idString);
            }
            return new ObjectId(idString.Substring(0, pos), idString.Substring(pos + 1));
        }

        /// <summary>
        /// Is equal to other.
        /// </summary>
        /// <param name="other">other to verify</param>
        /// <returns>whether instances are equal</returns>
        public bool Equals(ObjectId other) {
            // Equality compares the text form, "project:uniqueId" or just uniqueId, and ignores
            // ElementId.
            return String.Equals(this.ToString(), other.ToString());
        }
        /// <summary>
        /// Is equal to other.
        /// </summary>
        /// <param name="obj">other to verify</param>
        /// <returns>whether instances are equal</returns>
        public override bool Equals(object obj) {
            if (obj is ObjectId) {
                return this.Equals((ObjectId)obj);
            }
            // Non-ObjectId values fall back to the boxed value comparison, which is always false
            // for other types.
            return base.Equals(obj);
        }
        /// <summary>
        /// Compute hash-code.
        /// </summary>
        /// <returns>hash-code</returns>
        public override int GetHashCode() {
            // The hash is built from the same string as Equals, so equal values always hash the
            // same.
            return this.ToString().GetHashCode();
        }
        public override string ToString() {
            // With no unique id, the result is empty even if a project id is set.
            if (string.IsNullOrEmpty(uniqueId)) {
                return string.Empty;
            }
            var result = string.Empty;
            if (!string.IsNullOrEmpty(projectId)) {
                result = string.Format("{0}:{1}", projectId, uniqueId);
            } else {
                result = uniqueId;
            }
            return result;
        }
    }
}
