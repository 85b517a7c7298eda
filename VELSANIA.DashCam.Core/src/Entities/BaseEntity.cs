/*
 * Gives every entity an integer Id and identity-based equality: an Id of 0 marks an unsaved
 * instance, which equals only itself and hashes by reference, while saved instances compare by Id
 * within one type hierarchy.
 */
namespace VELSANIA.DashCam.Core.Entities {
    public abstract class BaseEntity {

        public int Id { get; set; }

        public override bool Equals(object obj) {
            return Equals(obj as BaseEntity);
        }

        static bool IsTransient(BaseEntity obj) {
            return obj != null && Equals(obj.Id, 0);
        }

        Type GetUnproxiedType() {
            return GetType();
        }

        public virtual bool Equals(BaseEntity other) {
            if(other == null) {
                return false;
            }

            if(ReferenceEquals(this, other)) {
                return true;
            }

            // Both sides need a nonzero Id; e.g. two Setting objects with Id 5 are equal, but a
            // Setting and a UserInfo with Id 5 are not, since neither type derives from the other.
            if(!IsTransient(this) &&
                !IsTransient(other) &&
                Equals(Id, other.Id)) {
                var otherType = other.GetUnproxiedType();
                var thisType = GetUnproxiedType();
                return thisType.IsAssignableFrom(otherType) ||
                        otherType.IsAssignableFrom(thisType);
            }

            return false;
        }

        public override int GetHashCode() {
            if(Equals(Id, 0))
                return base.GetHashCode();

            return Id.GetHashCode();
        }

        public static bool operator ==(BaseEntity x, BaseEntity y) {
            return Equals(x, y);
        }

        public static bool operator !=(BaseEntity x, BaseEntity y) {
            return !(x == y);
        }
    }
}
