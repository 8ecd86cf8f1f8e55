/*
 * Carries a new feedback entry's title and description, which Validate checks on request: it first
 * rejects a null field, then enforces length limits on each. The checks run in a fixed order, so
 * when several rules fail, only the first one reached is reported in the thrown
 * ValidationException.
 */
namespace RewardsApp.Service.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;

    /// <summary>
    /// FeedbackCreateBindingModel
    /// </summary>
    public partial class FeedbackCreateBindingModel
    {
        /// <summary>
        /// Initializes a new instance of the FeedbackCreateBindingModel class.
        /// </summary>
        public FeedbackCreateBindingModel()
        {
          CustomInit();
        }

        /// <summary>
        /// Initializes a new instance of the FeedbackCreateBindingModel class.
        /// </summary>
        public FeedbackCreateBindingModel(string title, string description)
        {
            // Neither constructor calls Validate, so an instance can hold out-of-range values
            // until Validate is called.
            Title = title;
            Description = description;
            CustomInit();
        }

        /// <summary>
        /// An initialization method that performs custom operations like setting defaults
        /// </summary>
        partial void CustomInit();

        [JsonProperty(PropertyName = "title")]
        public string Title { get; set; }

        [JsonProperty(PropertyName = "description")]
        public string Description { get; set; }

        /// <summary>
        /// Validate the object.
        /// </summary>
        /// <exception cref="Microsoft.Rest.ValidationException">
        /// Thrown if validation fails
        /// </exception>
        public virtual void Validate()
        {
            // Both null checks come before any length check, so with a 200-character Title and a
            // null Description, the Description null error is the one thrown.
            if (Title == null)
            {
                throw new Microsoft.Rest.ValidationException(Microsoft.Rest.ValidationRules.CannotBeNull, "Title");
            }
            if (Description == null)
            {
                throw new Microsoft.Rest.ValidationException(Microsoft.Rest.ValidationRules.CannotBeNull, "Description");
            }
            // A null Title has already thrown by here; this guard keeps Length from being read on
            // null.
            if (Title != null)
            {
                // Title must be 8 to 128 characters inclusive: 128 passes, 129 throws MaxLength, 7
                // throws MinLength. Length counts UTF-16 code units, so some characters count as
                // two.
                if (Title.Length > 128)
                {
                    throw new Microsoft.Rest.ValidationException(Microsoft.Rest.ValidationRules.MaxLength, "Title", 128);
                }
                if (Title.Length < 8)
                {
                    throw new Microsoft.Rest.ValidationException(Microsoft.Rest.ValidationRules.MinLength, "Title", 8);
                }
            }
            if (Description != null)
            {
                // Description must be 16 to 1024 characters inclusive; a 15-character description
                // throws MinLength with the limit 16.
                if (Description.Length > 1024)
                {
                    throw new Microsoft.Rest.ValidationException(Microsoft.Rest.ValidationRules.MaxLength, "Description", 1024);
                }
                if (Description.Length < 16)
                {
                    throw new Microsoft.Rest.ValidationException(Microsoft.Rest.ValidationRules.MinLength, "Description", 16);
                }
            }
        }
    }
}
