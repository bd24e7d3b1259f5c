/*
 * Checks the validators a property runs before it takes a value. Each rejection throws a plain
 * Exception with a fixed message, and an accepted value returns quietly. The last test shows that
 * a JointProperty keeps its old value when its validator throws.
 */
using System;
using Xunit;

namespace LantaVia.Tests
{
    /// <summary>The validators a property runs before it takes a value.</summary>
    public class ValidationTests
    {
        [Theory]
        [InlineData("abc", "The value must be a number.")]
        [InlineData(-0.5, "The value must not be negative.")]
        public void NonNegativeRejectsTextAndNegatives(object value, string message)
        {
            // Non-numeric text fails the number test before the sign is checked, so it gets its
            // own message.
            var e = Assert.Throws<Exception>(() => new NonNegativeValidation().Validation(value));

            Assert.Equal(message, e.Message);
        }

        [Fact]
        public void NonNegativeAcceptsZeroAndNumericText()
        {
            new NonNegativeValidation().Validation(0.0);
            // Numeric text passes, so a string is converted before its sign is tested.
            new NonNegativeValidation().Validation("12.5");
        }

        [Fact]
        public void GreaterThanZeroRejectsZero()
        {
            // Zero is the boundary between the two: NonNegativeValidation takes it and this one
            // refuses it.
            var e = Assert.Throws<Exception>(() => new GreaterThanZeroValidation().Validation(0));

            Assert.Equal("The value must be greater than zero.", e.Message);
        }

        [Fact]
        public void RangeIncludesItsBounds()
        {
            var range = new RangeValidation(1, 10);
            // Both bounds are inclusive; 10.5 is the first value tested above the top bound.
            range.Validation(1.0);
            range.Validation(10.0);

            var e = Assert.Throws<Exception>(() => range.Validation(10.5));

            // The bounds appear in the message as given, here 1 and 10.
            Assert.Equal("Value is outside the range 1 to 10", e.Message);
        }

        [Fact]
        public void ExistsInTableTakesOnlyAValueOfItsColumn()
        {
            // Looks the value up in column 2 of the named table, so the result depends on that
            // table's rows.
            var exists = new ExistsInTableValidation("UK_SPT_CR_Accessories", 2);
            exists.Validation("Z20016");

            var e = Assert.Throws<Exception>(() => exists.Validation("Z99999"));

            Assert.Equal("The value is not in the table.", e.Message);
        }

        [Fact]
        public void ARejectedValueLeavesThePropertyAsItWas()
        {
            var property = new JointProperty("CantileverPurlinRestraintOffset", 150.0, ePersistency.kSaveWithJoint, 1, new NonNegativeValidation());

            // The setter validates before storing, so -1 throws and the value stays 150.
            Assert.Throws<Exception>(() => property.Value = -1.0);

            Assert.Equal(150.0, property.Value);
        }
    }
}
