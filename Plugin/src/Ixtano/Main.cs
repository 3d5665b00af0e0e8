using System;
using System.Collections.Generic;

namespace Plugin.Ixtano
{
    /// <summary>
    /// Основная логика плагина.
    /// </summary>
    public static class Main
    {
        /// <summary>
        /// Запускает логику; её подписки кладутся в общий стек, который освобождает EntryPoint.
        /// Первый коммит не называет ни одной подписки, поэтому стек остаётся как есть.
        /// </summary>
        public static void Run(Stack<IDisposable> subscriptions)
        {
        }

        /// <summary>
        /// Останавливает логику до освобождения подписок.
        /// </summary>
        public static void Stop()
        {
        }
    }
}
