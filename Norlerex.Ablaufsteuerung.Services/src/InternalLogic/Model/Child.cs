/*
 * A node in a program's tree of settings, which may hold nested nodes of the same type. A node
 * carries a value description, visibility, a validation requirement and its own error list.
 * HasErrors rolls errors up through all nested children. ShouldValidate decides from those parts
 * whether the node's value needs checking.
 */
using System.Collections.Generic;
using System.Linq;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.InternalLogic.Model
{
	public class Child
	{
		public Child()
		{
			Children = new List<Child>();
			Errors = new List<Error>();
			// Nodes start visible, so ShouldValidate does not skip them unless IsHidden is set
			// later.
			Visibility = new Visibility { IsHidden = false };
		}

		public int NodeIdentifier { get; set; }

		public string DescriptionLanguageKey { get; set; }

		public string DescriptionTranslated { get; set; }

		public string PropertyKey { get; set; }
    
		public ValueDescription ValueDescription { get; set; }

		public Visibility Visibility { get; set; }

		public bool Collapsible { get; set; }

		public bool WasChanged { get; set; }

		public ValidationRequirement ValidationRequirement { get; set; }

		/// <summary>
		/// Recursive: it is true if this node or any node below it at any depth has at least one
		/// error.
		/// </summary>
		public bool HasErrors => Children.Any(x => x.HasErrors) || Errors.Count > 0;

		public List<Error> Errors { get; set; }

		public List<Child> Children { get; }

		/// <summary>
		/// Hidden nodes and nodes without a value description are never validated, and required
		/// nodes always are. Otherwise a node with a non-blank value and a minimum or maximum value
		/// or length is validated. Any other node is validated only if it has a cross-node rule.
		/// Example: not required, ActualValue "5", MaximumValue "10" gives true. Not required,
		/// ActualValue blank, MinimumValue "1", no cross-node rule gives false.
		/// </summary>
		public bool ShouldValidate()
		{
			if (Visibility.IsHidden || ValueDescription == null)
			{
				return false;
			}

			if (!ValidationRequired())
			{
				if (string.IsNullOrWhiteSpace(ValueDescription.ActualValue) || !CheckValidationRequirements())
				{
					return CheckCrossNodeValidationRequiremets();
				}
			}
				
			return true;
		}

		private bool CheckCrossNodeValidationRequiremets()
		{
			return ValidationRequirement != null && ValidationRequirement.CrossNodeValidation != null;
		}

		private bool ValidationRequired()
		{
			return ValidationRequirement != null && ValidationRequirement.IsRequired;
		}

		private bool CheckValidationRequirements()
		{
			return RequiredByValue() || RequiredByLength();
		}

		private bool RequiredByValue()
		{
			if (ValidationRequirement == null)
			{
				return false;
			}

			return !string.IsNullOrWhiteSpace(ValidationRequirement.MaximumValue) ||
			       !string.IsNullOrWhiteSpace(ValidationRequirement.MinimumValue);
		}

		private bool RequiredByLength()
		{
			if (ValidationRequirement == null)
			{
				return false;
			}

			return !string.IsNullOrWhiteSpace(ValidationRequirement.MaximumLength) ||
			       !string.IsNullOrWhiteSpace(ValidationRequirement.MinimumLength);
		}

		/// <summary>
		/// Clears only this node's own list; nested children keep their errors, so HasErrors can
		/// stay true.
		/// </summary>
		public void ResetErrors()
		{
			Errors.Clear();
		}

		public override string ToString()
		{
			return $"NodeIdentifier: {NodeIdentifier}; " +
			       $"DescriptionLanguageKey: {DescriptionLanguageKey}; " +
			       $"DescriptionTranslated: {DescriptionTranslated}; " +
			       $"PropertyKey: {PropertyKey}; " +
			       $"HasErrors: {HasErrors}, " +
			       $"Errors: {Errors.Count};";
		}
	}
}
