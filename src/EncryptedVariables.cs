using System;

/// <summary>
/// Зашифрованные переменные типа: int и float
/// </summary>
public class EncryptedVariables
{
    
    #region Nested Types

    /// <summary>
    /// Запись с плавающей точкой
    /// </summary>
    public struct SafeFloat
    {

        #region Fields and Properties

        //смещение
        private float offset;

        //значение с учётом смещения
        private double value;

        #endregion


        #region Public

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="value">Значения</param>
        public SafeFloat(float value = 0)
        {
            // This is the integer overload, so the offset is a whole number in [-1000, 999].
            offset = UnityEngine.Random.Range(-1000, 1000);

            // The stored field never holds the plain number: 5 with an offset of 300 is kept as
            // 305.
            this.value = value + offset;
        }

        /// <summary>
        /// Получение правильного значения
        /// </summary>
        /// <returns>Значение с учётом смещения</returns>
        public float GetValue()
        {
            return (float)(value - offset);
        }

        /// <summary>
        /// Обнуление переменной
        /// </summary>
        public void Dispose()
        {
            // After this GetValue returns 0, the same as a default instance.
            offset = 0;
            value = 0;
        }
        
        /// <summary>
        /// Перегрузка вывода записи в консоль
        /// </summary>
        /// <returns>Правильное значение</returns>
        public override String ToString()
        {
            return GetValue().ToString();
        }
        
        #endregion
        
        
        #region Operators

        /// <summary>
        /// Сложение
        /// </summary>
        /// <param name="f1">Левое слагаемое</param>
        /// <param name="f2">Правое слагаемое</param>
        /// <returns>Результат сложения</returns>
        public static SafeFloat operator +(SafeFloat f1, SafeFloat f2)
        {
            // The sum gets a fresh random offset.
            return new SafeFloat(f1.GetValue() + f2.GetValue());
        }
        
        #endregion

    }
    
    
    /// <summary>
    /// Целая запись
    /// </summary>
    public struct SafeInt
    {
        
        #region Fields and Properties

        //смещение
        private int offset;

        //значение с учётом смещения
        private int value;

        #endregion

        
        #region Public
        
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="value">Значения</param>
        public SafeInt(int value = 0)
        {
            // This is System.Random, not UnityEngine.Random. Next(-1000, 1000) gives -1000 to 999.
            offset = new Random().Next(-1000, 1000);
            
            // Int arithmetic is unchecked by default, so an overflow here wraps and the
            // subtraction in GetValue wraps back: int.MaxValue with offset 5 is still read back as
            // int.MaxValue.
            this.value = value + offset;
        }

        /// <summary>
        /// Получение правильного значения
        /// </summary>
        /// <returns>Значение с учётом смещения</returns>
        public int GetValue()
        {
            return value - offset;
        }

        /// <summary>
        /// Обнуление переменной
        /// </summary>
        public void Dispose()
        {
            // After this GetValue returns 0.
            offset = 0;
            value = 0;
        }
        
        /// <summary>
        /// Перегрузка вывода записи в консоль
        /// </summary>
        /// <returns>Правильное значение</returns>
        public override String ToString()
        {
            return GetValue().ToString();
        }
        #endregion
        
        
        #region Operators

        /// <summary>
        /// Сложение
        /// </summary>
        /// <param name="i1">Левое слагаемое</param>
        /// <param name="i2">Правое слагаемое</param>
        /// <returns>Результат сложения</returns>
        public static SafeInt operator +(SafeInt i1, SafeInt i2)
        {
            return new SafeInt(i1.GetValue() + i2.GetValue());
        }


        /// <summary>
        /// Вычитание
        /// </summary>
        /// <param name="i1">Уменьшаемое</param>
        /// <param name="i2">Вычитаемое</param>
        /// <returns>Результат вычитания</returns>
        public static SafeInt operator -(SafeInt i1, SafeInt i2)
        {
            // The difference is stored again under a new offset.
            return new SafeInt(i1.GetValue() - i2.GetValue());
        }
        #endregion

    }
    
    #endregion

}
