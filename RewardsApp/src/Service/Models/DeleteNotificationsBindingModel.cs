namespace RewardsApp.Service.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// DeleteNotificationsBindingModel
    /// </summary>
    public partial class DeleteNotificationsBindingModel
    {
        /// <summary>
        /// Initializes a new instance of the DeleteNotificationsBindingModel class.
        /// </summary>
        public DeleteNotificationsBindingModel()
        {
          CustomInit();
        }

        /// <summary>
        /// Initializes a new instance of the DeleteNotificationsBindingModel class.
        /// </summary>
        public DeleteNotificationsBindingModel(System.Collections.Generic.IList<System.Guid?> notificationIds)
        {
            // The list itself is required, but its items are nullable Guid values.
            NotificationIds = notificationIds;
            CustomInit();
        }

        /// <summary>
        /// An initialization method that performs custom operations like setting defaults
        /// </summary>
        partial void CustomInit();

        [JsonProperty(PropertyName = "notificationIds")]
        public System.Collections.Generic.IList<System.Guid?> NotificationIds { get; set; }

        /// <summary>
        /// Validate the object.
        /// </summary>
        /// <exception cref="Microsoft.Rest.ValidationException">
        /// Thrown if validation fails
        /// </exception>
        public virtual void Validate()
        {
            // Only a null list is rejected; an empty list and null items both pass.
            if (NotificationIds == null)
            {
                throw new Microsoft.Rest.ValidationException(Microsoft.Rest.ValidationRules.CannotBeNull, "NotificationIds");
            }
        }
    }
}
