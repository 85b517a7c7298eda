-- SqlClass 使用的 xinan 库的表（MariaDB / MySQL）
-- 加载：mysql -u root -p < schema.sql
CREATE DATABASE IF NOT EXISTS xinan DEFAULT CHARACTER SET utf8mb4;
USE xinan;

-- MAC 地址段（start_bit/end_bit 为十六进制文本），status 2 = 用完
CREATE TABLE IF NOT EXISTS mac_allocate_pool (
  allocate_id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  start_bit VARCHAR(32) NOT NULL,
  end_bit VARCHAR(32) NOT NULL,
  number INT NOT NULL DEFAULT 0,
  use_num INT NOT NULL DEFAULT 0,
  warn_num INT NOT NULL DEFAULT 0,
  status INT NOT NULL DEFAULT 0,
  del_flag INT NOT NULL DEFAULT 0,
  update_time DATETIME NULL
);

-- 已分配的 MAC
CREATE TABLE IF NOT EXISTS mac_allocate_detail (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  allocate_id INT NOT NULL,
  mac VARCHAR(32) NOT NULL,
  status INT NOT NULL DEFAULT 0,
  update_time DATETIME NULL
);

-- 渠道导入批次，status 2 = 用完
CREATE TABLE IF NOT EXISTS channel_import_detail (
  import_id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  channel VARCHAR(64) NOT NULL,
  number INT NOT NULL DEFAULT 0,
  use_num INT NOT NULL DEFAULT 0,
  warn_num INT NOT NULL DEFAULT 0,
  status INT NOT NULL DEFAULT 0,
  del_flag INT NOT NULL DEFAULT 0,
  update_time DATETIME NULL
);

-- DID/DID_KEY 池，status 1 = 已绑定
CREATE TABLE IF NOT EXISTS did_key_allocate_pool (
  allocate_id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  import_id INT NOT NULL,
  channel VARCHAR(64) NOT NULL,
  did VARCHAR(128) NOT NULL,
  did_key VARCHAR(256) NOT NULL,
  dac_cert TEXT NULL,
  dac_key TEXT NULL,
  pai_cert TEXT NULL,
  status INT NOT NULL DEFAULT 0,
  del_flag INT NOT NULL DEFAULT 0,
  update_time DATETIME NULL,
  KEY idx_did (did)
);

-- SN 与分配数据的绑定，status 2 = 不良品解绑
CREATE TABLE IF NOT EXISTS data_bind_detail (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  sn VARCHAR(64) NOT NULL,
  channel VARCHAR(64) NULL,
  did VARCHAR(128) NULL,
  did_key VARCHAR(256) NULL,
  dac_cert TEXT NULL,
  dac_key TEXT NULL,
  pai_cert TEXT NULL,
  bt_mac VARCHAR(32) NULL,
  wifi_mac VARCHAR(32) NULL,
  wifi_5g_mac VARCHAR(32) NULL,
  psn VARCHAR(64) NULL,
  reserve_1 VARCHAR(256) NULL,
  reserve_2 VARCHAR(256) NULL,
  reserve_3 VARCHAR(256) NULL,
  reserve_4 VARCHAR(256) NULL,
  reserve_5 VARCHAR(256) NULL,
  status INT NOT NULL DEFAULT 0,
  update_time DATETIME NULL,
  KEY idx_sn (sn),
  KEY idx_did (did)
);
