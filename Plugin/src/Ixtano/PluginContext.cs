namespace Plugin.Ixtano
{
    /// <summary>
    /// Собственный контекст плагина.
    /// </summary>
    public static class PluginContext
    {
        /// <summary>
        /// Поднимает контекст; вызывается после логгера и до основной логики. Первый коммит не
        /// говорит, что контекст держит, поэтому он пока пуст.
        /// </summary>
        public static void Initialize()
        {
        }
    }
}
