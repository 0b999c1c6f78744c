namespace BELNEZA.Simulation {
    using System;

    /// <summary>
    /// Fixed point number with 12 fraction bits, so results do not depend on floating point.
    /// </summary>
    public struct FInt {
        internal const int SHIFT = 12;

        public long RawValue { get; private set; }

        /// <summary>
        /// With useMultiple the value is a whole number; otherwise it is the raw value.
        /// </summary>
        public static FInt Create(long value, bool useMultiple) {
            return new FInt { RawValue = useMultiple ? value << SHIFT : value };
        }

        /// <summary>
        /// Truncates toward zero.
        /// </summary>
        public int IntValue {
            get { return (int)(RawValue / (1L << SHIFT)); }
        }

        public FInt Inverse {
            get { return Create(-RawValue, false); }
        }

        public static implicit operator FInt(int value) {
            return Create(value, true);
        }

        public static FInt operator *(FInt a, FInt b) {
            return Create((a.RawValue * b.RawValue) >> SHIFT, false);
        }

        public static FInt operator /(FInt a, FInt b) {
            return Create((a.RawValue << SHIFT) / b.RawValue, false);
        }
    }

    public struct FIntVector2 {
        public FInt X;
        public FInt Y;

        public FIntVector2(int x, int y) {
            X = x;
            Y = y;
        }

        public static FInt Length(FIntVector2 v) {
            long squared = (v.X * v.X).RawValue + (v.Y * v.Y).RawValue;
            return FInt.Create((long)Math.Sqrt(squared << FInt.SHIFT), false);
        }

        /// <summary>
        /// A zero vector stays zero.
        /// </summary>
        public void Normalize() {
            FInt length = Length(this);
            if (length.RawValue == 0) {
                return;
            }
            X /= length;
            Y /= length;
        }

        public static FInt Dot(FIntVector2 a, FIntVector2 b) {
            return FInt.Create((a.X * b.X).RawValue + (a.Y * b.Y).RawValue, false);
        }
    }

    public static class FPoint {
        public static readonly FInt PI = FInt.Create(12868, false);
    }
}
