IF DB_ID(N'DB_Directory') IS NULL
    CREATE DATABASE [DB_Directory];
